/*
 * Shows the current licence state and registers a new key. The Register button passes the trimmed
 * code to LicenseServerChecker.RegisterANewLicense and shows the message it returns.
 * UpdateRegistrationFormBasedOnNewLicenseInformation then rereads Configuration.GWLicense, fills
 * the status and licence labels, and copies the status line to the main window.
 */
using System;
using System.Windows.Forms;

namespace SolidWorksBatchGUI.Forms
{
    /// <summary>
    /// Shows the licence state (Configuration.GWLicense) and sends a new registration key to the
    /// licence server.
    /// </summary>
    public partial class RegistrationForm : Form
    {
        public RegistrationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the licence that License read or wrote, here and in the main window's status box.
        /// </summary>
        public void UpdateRegistrationFormBasedOnNewLicenseInformation()
        {
            License license = Configuration.GWLicense;
            string state;
            // Expiry is tested before the trial flag, so an expired trial shows the expired
            // message and asks for a code.
            if (license.IsExpired())
            {
                state = "License expired on " + license.GetLicenseEndDateAsStringWithCurrentCulture() + ". Enter a registration code to continue.";
            }
            else if (license.IsTrialVersion())
            {
                state = "Trial version: the 30-day trial ends on " + license.GetLicenseEndDateAsStringWithCurrentCulture() + ".";
            }
            else
            {
                state = "Registered: the license is valid until " + license.GetLicenseEndDateAsStringWithCurrentCulture() + ".";
            }
            this.label2.Text = state;
            this.label4.Text = license.GetLicenseText();
            // If no main form exists yet, the main window's status update is skipped.
            MainForm.formMain?.UpdateStatusRichTextBox(state);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string key = textBox1.Text.Trim();
            // A blank code, or one of only spaces, sends nothing.
            if (key == "")
            {
                return;
            }
            this.label5.Text = "Checking key...";
            // The button stays disabled until RegisterANewLicense returns, which blocks a second
            // submit while the call runs.
            this.button1.Enabled = false;
            this.label5.Text = LicenseServerChecker.RegisterANewLicense(key);
            this.button1.Enabled = true;
            // This runs whether or not registration worked. After a success, the licence has
            // already been rewritten and rechecked, so the labels show the new end date.
            UpdateRegistrationFormBasedOnNewLicenseInformation();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
