/*
 * Pairs a configuration name with a ConfigurationOptions_e value, and idString gives that value's
 * enum member name as text, or its number if the value is not a defined member.
 */
using System.Windows.Forms;
using SolidWorks.Interop.sldworks;

using SolidWorks.Interop.swconst;
using Renvolin;
using Renvolin.Utilities;

namespace Renvolin.Data
{
    public class ConfigurationWithInSWFileOptions
    {
        public string name { get; set; }

        public ConfigurationOptions_e id;

        public ConfigurationWithInSWFileOptions(string name, ConfigurationOptions_e type)
        {
            this.name = name;
            id = type;
        }

        public string idString {
            get {
                return id.ToString();
            }
        }
    }
}
