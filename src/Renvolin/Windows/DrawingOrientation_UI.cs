/*
 * Pairs a gwNamedRotations value with a display name and a selection flag for list binding.
 * Setting Orient, or using the typed constructor, derives Name through
 * gwDrawingView.ConvertNamedRotationToString. Orient_Long exposes the same value as a number, and
 * IsSelected starts as false.
 */
using System.Windows;
using Renvolin.Database;
using Renvolin.Data;
using Renvolin.DataProcessing;
using System.Windows.Controls;
using System;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
namespace Renvolin.Windows
{
    public class DrawingOrientation_UI
    {
        private string name;
        private gwNamedRotations orient;
        private bool isselected = false;
        public DrawingOrientation_UI()
        {
           
        }

        public DrawingOrientation_UI(gwNamedRotations _orient)
        {
            orient = _orient;
            name = gwDrawingView.ConvertNamedRotationToString(_orient);
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public gwNamedRotations Orient
        {
            get { return orient; }
            set { orient = value;
                Name = gwDrawingView.ConvertNamedRotationToString(orient);
            }
        }
        public long Orient_Long
        {
            // Convert.ToInt32 reads the enum's underlying integer, which is then widened to long.
            get { return Convert.ToInt32(orient);
            }
            
        }
        public bool IsSelected
        {
            get { return isselected; }
            set { isselected = value; }
        }
    }
}
