/*
 * Wraps an AssignmentTypes_e value with a display label for lists. Setting AssignmentType, or
 * passing it to the constructor, recomputes Name from a fixed mapping. Setting Name directly
 * overrides the label until the type is set again. The parameterless constructor leaves Name null
 * and the type at the enum's zero value.
 */
using System.Windows;
using Renvolin.Database;
using Renvolin.Data;
using Renvolin.DataProcessing;
using Renvolin.Utilities;
using System.Windows.Controls;
using System;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;


namespace Renvolin.Windows
{
    public class Assignment_UI
    {
        private string name;
        private AssignmentTypes_e assigmentType;
        public Assignment_UI()
        {

        }

        public Assignment_UI(AssignmentTypes_e _type)
        {
            assigmentType = _type;
            name = ConvertAssignmentLongToText((int)_type);
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public AssignmentTypes_e AssignmentType
        {
            get { return assigmentType; }
            set
            {
                assigmentType = value; Name = ConvertAssignmentLongToText((int)value);
            }
        }


        private string ConvertAssignmentLongToText(long type)
        {
            // The long is narrowed to int and cast back to the enum, and the result is compared
            // against four known types.
            AssignmentTypes_e ret = (AssignmentTypes_e)(Convert.ToInt32(type));
            if (ret == AssignmentTypes_e.swFile)
                return "SOLIDWORKS files in root folder";
            else if (ret == AssignmentTypes_e.folders)
                return "Folders in root folder containing SOLIDWORKS files";
            else if (ret == AssignmentTypes_e.zippedfolders)
                return "Zip files in root folder containing SOLIDWORKS files";
            else if (ret == AssignmentTypes_e.specificFilesGiven)
                return "Specific files specified in 'Individual Files' Window";

            // Any other type value gets an empty label.
            return "";
        }
    }
}
