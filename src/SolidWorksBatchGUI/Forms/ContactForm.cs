/*
 * A dialog for the contact details: clicking a link label opens that label's text through the
 * shell, and the button closes the form.
 */
using System;
using System.Windows.Forms;

namespace SolidWorksBatchGUI.Forms
{
    /// <summary>
    /// The maker's contact details, with the links of MainForm's Help menu.
    /// </summary>
    public partial class ContactForm : Form
    {
        public ContactForm()
        {
            InitializeComponent();
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The label's own text is the target that gets opened. A failure is only written
                // to the console, and the user sees nothing.
                System.Diagnostics.Process.Start(((LinkLabel)sender).Text);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
