/*
 * Shared WPF brushes for status colours, created once, the first time the class is used. danger,
 * success, info and black come from field initialisers; clear, warning and primary come from the
 * static constructor, which runs after those initialisers.
 */
using System.Windows.Media;

namespace Renvolin.ConfigurationNS
{
    class GWStyleBrushes
    {
        
        public static readonly Brush clear;
        public static readonly Brush warning;
        public static readonly Brush primary;

        /// <summary>
        /// BrushConverter parses a "#rrggbb" hex string into a brush; the cast assumes a solid
        /// colour.
        /// </summary>
        public static readonly Brush danger = (SolidColorBrush)(new BrushConverter().ConvertFrom("#dc3545"));
        public static readonly Brush success = (SolidColorBrush)(new BrushConverter().ConvertFrom("#28a745"));
        public static readonly Brush info = (SolidColorBrush)(new BrushConverter().ConvertFrom("#17a2b8"));
        public static readonly Brush black = new SolidColorBrush(Colors.Black);
        static GWStyleBrushes()
        {
            clear = new SolidColorBrush(Colors.Transparent);
            warning = (SolidColorBrush)(new BrushConverter().ConvertFrom("#aa8c1a"));
            primary = (SolidColorBrush)(new BrushConverter().ConvertFrom("#007bff"));
            
        }
    }
}
