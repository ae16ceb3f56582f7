using System;
using System.Windows.Forms;

namespace SolidWorksBatchGUI.Forms
{
    /// <summary>
    /// Asks for the name of a new or renamed assignment. After ShowDialog, addOrRenamessignment
    /// tells whether a name was accepted and textOfAssignment holds it.
    /// </summary>
    public partial class AddNewAssignment : Form
    {
        public bool addOrRenamessignment = false;
        public string textOfAssignment = "";

        public AddNewAssignment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The title of the dialog, e.g. "New Assignment" or "Rename Assignment".
        /// </summary>
        public void SetFormParameters(string title)
        {
            this.Text = title;
            this.label1.Text = title + " name:";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // An empty name is not accepted.
            textOfAssignment = textBox1.Text.Trim();
            addOrRenamessignment = textOfAssignment != "";
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            addOrRenamessignment = false;
            this.Close();
        }
    }
}
