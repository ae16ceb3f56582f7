/*
 * Pairs a ConfigurationOptions_e value with the label shown in AdvancedConfigurationManager's
 * option combo box. That window matches items back to the stored setting through Option, and
 * setting Option recomputes Name. Setting Name directly overrides the label until Option is set
 * again.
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
    public class SWConfigOptions_UI
    {
        private string name;
        private ConfigurationOptions_e option;
        public SWConfigOptions_UI()
        {

        }

        public SWConfigOptions_UI(ConfigurationOptions_e _option)
        {
            Name = ConfigurationOptionToString(_option);
            Option = _option;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ConfigurationOptions_e Option
        {
            get { return option; }
            set { option = value;
                Name = ConfigurationOptionToString(value);
            }
        }

        /// <summary>
        /// Four options have labels; any other value gets an empty string. "Specified below" refers
        /// to the name box that AdvancedConfigurationManager enables only for the
        /// named-configuration option.
        /// </summary>
        private string ConfigurationOptionToString(ConfigurationOptions_e option)
        {
            if (option == ConfigurationOptions_e.ignoreUseCurrentConfig)
                return "Ignore and use last saved SOLIDWORKS configuration";
            else if (option == ConfigurationOptions_e.gradeASpecificNamedConfigurationOnly)
                return "Use the configuration specified below";
            else if (option == ConfigurationOptions_e.useDefaultConfigOnly)
                return "Use the default configuration";
            else if (option == ConfigurationOptions_e.treatEachConfigAsSepeateFile)
                return "Treat each configuration as a seperate file";
            return "";
        }
    }
}
