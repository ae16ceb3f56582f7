/*
 * Holds a single boolean setting, Savesettings, whose backing field starts out true.
 */
namespace SolidWorksBatchGUI.Other
{
    public class TestSerialization
    {
        public bool Savesettings
        {
            get { return savesettings; }
            set { savesettings = value; }
        }

        private bool savesettings = true;


    }
}
