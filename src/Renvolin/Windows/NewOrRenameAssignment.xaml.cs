/*
 * A modal prompt for an assignment name, used both to create and to rename. The caller reads the
 * public fields after ShowDialog returns. If the window is closed from the title bar,
 * cancelClicked stays false and userEnteredName stays empty.
 */
using System.Windows;

namespace Renvolin.Windows
{
    using Renvolin.Database;

    public partial class NewOrRenameAssignment : Window
    {
        public string userEnteredName = "";
        public bool cancelClicked = false;
        public bool isCreateAssignment = true;

        public NewOrRenameAssignment(bool creatingNewAssignment)
        {
            InitializeComponent();
            isCreateAssignment = creatingNewAssignment;
            // In rename mode, the box is prefilled with the current assignment name.
            if (!isCreateAssignment)
            {
                InstructionsLabel.Text = "Enter the new name for the assignment";
                assignmentName.Text = DBHelper.currentAssignmentName;
            }
            

            assignmentName.Focus();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            userEnteredName = assignmentName.Text;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            cancelClicked = true;
            this.Close();
        }

        private void AssignmentName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Passes null arguments; neither OK nor Cancel reads them.
                OkButton_Click(null, null);
            }
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                CancelButton_Click(null, null);
            }
        }
    }
}
