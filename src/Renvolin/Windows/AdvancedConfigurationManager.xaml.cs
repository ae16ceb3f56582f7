/*
 * A dialog that edits two static settings in place: which configuration option applies, and the
 * configuration name used by the named-configuration option. The constructor copies the current
 * static values into the combo box and the text box. The selection and text handlers then write
 * each change straight back to Config. There is no save or cancel step, so closing with the button
 * or Escape keeps whatever was last chosen.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Renvolin.ConfigurationNS;
using Renvolin.DataProcessing;
using Renvolin.Database;

namespace Renvolin.Windows
{
    /// <summary>
    /// Interaction logic for AdvancedConfigurationManager.xaml
    /// </summary>
    public partial class AdvancedConfigurationManager : Window
    {
       
        public AdvancedConfigurationManager()
        {
            InitializeComponent();
            // Items are matched by their Option value; if none matches the stored option, the
            // combo box starts with nothing selected.
            foreach(SWConfigOptions_UI item in ConfigurationOptionType.Items)
            {
                if (item.Option == ConfigurationNS.Config.selectedConfigurationOption) { ConfigurationOptionType.SelectedItem = item; }
            }
            NamedconfigurationToGrade.Text = ConfigurationNS.Config.ConfigurationNameToUse;
        }

        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ConfigurationOptionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ConfigurationNS.Config.selectedConfigurationOption = ((SWConfigOptions_UI)ConfigurationOptionType.SelectedItem).Option;
            // The name box accepts input only for the named-configuration option; other options
            // leave the stored name as it is.
            if (Data.ConfigurationOptions_e.gradeASpecificNamedConfigurationOnly == ConfigurationNS.Config.selectedConfigurationOption)
            {
                NamedconfigurationToGrade.IsEnabled = true;
            }
            else
            {
                NamedconfigurationToGrade.IsEnabled = false;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void NamedconfigurationToGrade_TextChanged(object sender, TextChangedEventArgs e)
        {
            ConfigurationNS.Config.ConfigurationNameToUse = NamedconfigurationToGrade.Text;
        }
    }
}
