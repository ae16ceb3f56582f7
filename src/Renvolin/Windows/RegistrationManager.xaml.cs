/*
 * Lets the user enter and register a license key, and shows the license status. Before contacting
 * the server, it checks two things. First, it asks for confirmation when a non-trial key is still
 * valid. Second, it blocks registration when a newer build is known to exist. The window also
 * follows the static LicenseInfoUpdated event to keep its status line current.
 */
using Renvolin.ConfigurationNS;
using System;
using System.Windows;

namespace Renvolin.Windows
{
    /// <summary>
    /// Interaction logic for RegistrationManager.xaml
    /// </summary>
    public partial class RegistrationManager : Window
    {
        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                // The getter returns the prefixed text, so Status = Status would add the prefix
                // twice. For example, setting "Finished checking Key" yields "Status: Finished
                // checking Key".
                status = "Status: " + value;
                StatusLabel.Text = status;
            }
        }
        private string status = "";

        public RegistrationManager()
        {
            InitializeComponent();
            // Subscribes to a static event, so the handler fires whenever license information
            // changes while the window is open.
            LicenseManager.LicenseInfoUpdated += License_LicenseInfoUpdated;
        }

        private void License_LicenseInfoUpdated()
        {

            Status = Config.gw_license.Status_Short();
        }

        private void RegistrationButton_Click(object sender, RoutedEventArgs e)
        {
            if (!Validate_User_Actually_Wants_To_Check_Key())
            {
                return;
            }


            // Writes the label directly, skipping the "Status: " prefix.
            StatusLabel.Text = "Checking Key. ...";

            RegistrationButton.IsEnabled = false;

            LicenseServerCheckr licenseServerCheckr = new LicenseServerCheckr();
            // The key is trimmed of surrounding whitespace, and the call returns its result
            // directly.
            RegistrationResults registrationResults= licenseServerCheckr.RegisterANewLicense(LicenseKeyTextbox.Text.Trim());
            if (registrationResults.Success)
            {
                
                MessageBox.Show("Registration Successful","Registration");
                // Clears the key box only on success; on failure the key stays for correction.
                LicenseKeyTextbox.Text = "";
            }
            else
            {
                MessageBox.Show("Some problems with registration exists: " + registrationResults.MessageForUser , "Registration");
                Status = "Finished checking Key";
            }
            RegistrationButton.IsEnabled = true;
        }

        private bool Validate_User_Actually_Wants_To_Check_Key()
        {
            // Because of &&, the question appears only for a non-expired, non-trial license. Only
            // a No answer stops registration.
            if (Config.gw_license.Expired == false &&
                Config.gw_license.IsTrial == false &&
                 (MessageBox.Show("Your key is still active. Are you sure you want to register a new key?",
                "Registration",
                MessageBoxButton.YesNo)) == MessageBoxResult.No)
            {
                
                return false;
            }

            // A value of 0 or less means no newer version is known, so the check is skipped.
            // Example: newest 215 and build "210" shows 2.15 and 2.1, because the #.## format
            // drops trailing zeros.
            if (Config.newestGWVersionAvailable>0 && Convert.ToInt32(Config.buildNumber) < Config.newestGWVersionAvailable)
            {
                MessageBox.Show($"You do not have the newest version of Garterel. As a result, the server will not accept your license. " +
                    $"The new version is {Config.newestGWVersionAvailable / 100.00:#.##}. Your version is " +
                    $"{(Convert.ToInt32(Config.buildNumber)) / 100.00:#.##}. Please download the newest version to register your license key.",
                    "Update Garterel",MessageBoxButton.OK);
                Status = "Update Garterel and try again. ";
                return false;
            }
            return true;
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                Close();
            }
        }

        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
