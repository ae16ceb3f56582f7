/*
 * Converts between a stored integer and EquationTypes_e for WPF bindings, defaulting null to
 * EquationTypes_e.equal in both directions. Convert casts any integer to the enum without checking
 * that it is a defined member, and ConvertBack returns the value as a boxed long;
 * System.Convert.ToInt32 throws OverflowException for values outside the int range.
 */
using System;
using System.Windows.Data;
using System.Windows;
using Renvolin.Data;
using Newtonsoft.Json;
using Renvolin.Database;
using Renvolin.Utilities;
using Renvolin.ConfigurationNS;

namespace Renvolin.Windows
{
    public class EquationEnumToLong : IValueConverter
    {
        public EquationEnumToLong()
        {

        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if(value == null) { 
                return EquationTypes_e.equal;
            }
             
            return (EquationTypes_e)System.Convert.ToInt32(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value == null)
            {
                return (long)System.Convert.ToInt32(EquationTypes_e.equal);
            }

            return (long)System.Convert.ToInt32(value);
        }
    }
}
