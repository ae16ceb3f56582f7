/*
 * Pairs an swDrawingViewTypes_e value with a display name and a selection flag for list binding.
 * Setting DrwViewType, or using the typed constructor, derives Name through
 * gwDrawingView.ConvertDrawingViewTypeToString. Viewtype_Long exposes the type as a number, and
 * IsSelected starts as false.
 */
using System.Windows;
using Renvolin.Database;
using Renvolin.Data;
using Renvolin.DataProcessing;
using System.Windows.Controls;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
namespace Renvolin.Windows
{
    public class DrawingViewType_UI
    {
        private string name;
        private swDrawingViewTypes_e typeOfView;
        bool isselected = false;
        public DrawingViewType_UI()
        {
            
        }

        public DrawingViewType_UI(swDrawingViewTypes_e _type)
        {
            typeOfView = _type;
            name = gwDrawingView.ConvertDrawingViewTypeToString((int)_type);
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public swDrawingViewTypes_e DrwViewType
        {
            get { return typeOfView; }
            set { typeOfView = value;
                Name = gwDrawingView.ConvertDrawingViewTypeToString((int)typeOfView);
            }
        }
        public long Viewtype_Long
        {
            // The enum is cast to int and then widened to long.
            get { return (int)typeOfView; }
        }

        public bool IsSelected
        {
            get { return isselected; }
            set { isselected = value; }
        }
    }
}
