/*
 * A window for choosing, creating, renaming, copying and deleting assignments, and for running two
 * background jobs on the selected one. The combo box is bound to a DataView of the assignments
 * table, and the static DBHelper.CurrentAssignmentID holds the shared selection. Selecting a row
 * writes that ID; after each change the list is reloaded and ChangeDisplayedSelectedAssignment
 * finds the row with that ID again. Deleting data and computing metrics share the static
 * MainWindow.workerThread. Each run attaches its own handlers and its completion handler detaches
 * them, so only one job runs at a time and the worker can be reused.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Text;
using Renvolin.ConfigurationNS;
using Renvolin.Database;
using Renvolin.Utilities;

namespace Renvolin.Windows
{
    /// <summary>
    /// Interaction logic for AssignmentManager.xaml
    /// </summary>
    public partial class AssignmentManager : Window
    {
        public AssignmentManager()
        {

            InitializeComponent();
            
            // The list must be loaded before the selection is restored, because
            // ChangeDisplayedSelectedAssignment searches the combo box's items.
            UpdateComboBoxWithAssignments();
            // The search is skipped when the current ID is -1.
            if (DBHelper.CurrentAssignmentID != -1) { ChangeDisplayedSelectedAssignment(null, null); }
            // The event is static, so this subscription is removed again in OnClosed.
            DBHelper.SelectedAssignmentIDchange += new Renvolin.Database.DBHelper.ConfigValueUpdated(this.UpdateUI_SelectedAssignmentChange);
        }

        private void UpdateComboBoxWithAssignments()
        {
            // Each call runs a fresh query and replaces ItemsSource, which drops the old row
            // objects and with them the current selection.
            var databaseView = DBHelper.GetListOfAssignmentsAsDataTable().DefaultView;
            Assignment_ComboBox.ItemsSource = databaseView;
        }

        private void Assignment_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the selection is cleared, as during a reload, SelectedItem is null and the
            // stored ID is left unchanged.
            if (Assignment_ComboBox.SelectedItem is DataRowView drv)
            {

               // Convert.ToInt32 accepts whatever numeric type the IdAssignment column holds.
               DBHelper.CurrentAssignmentID = System.Convert.ToInt32(drv.Row["IdAssignment"]);
               RunReadynessStatus.CheckIfValidAssignment();
            }
            
        }

        private void UpdateUI_SelectedAssignmentChange(object sender, EventArgs e)
        {
        }

        protected override void OnClosed(EventArgs e)
        {
            // The event is static: without this, it would keep every closed window alive.
            DBHelper.SelectedAssignmentIDchange -= this.UpdateUI_SelectedAssignmentChange;
            base.OnClosed(e);
        }

        private void CreateNewAssignmentButton_Click(object sender, RoutedEventArgs e)
        {
            NewOrRenameAssignment prompt = new NewOrRenameAssignment(true);
            prompt.ShowDialog();
            // Whether or not the prompt was cancelled, the list is reloaded and the row for
            // CurrentAssignmentID is reselected; on cancel this is the previous assignment.
            if (!prompt.cancelClicked)
            {
                DBHelper.AddAssignmentWithName(prompt.userEnteredName);
            }
            UpdateListWithNewInformation(null, null);
            ChangeDisplayedSelectedAssignment(null,null);
        }

        private void ChangeDisplayedSelectedAssignment(object sender, EventArgs e)
        {
            var j = 0;
            // The index j counts rows until the ID matches; for rows with IDs 1, 4 and 7 and a
            // current ID of 7, SelectedIndex becomes 2. If no row matches, the combo box keeps
            // whatever selection the reload left.
            foreach(DataRowView item in Assignment_ComboBox.Items)
            {
                if (System.Convert.ToInt32(item.Row["IdAssignment"]) == DBHelper.CurrentAssignmentID)
                {
                    Assignment_ComboBox.SelectedIndex = j;
                    break;
                }
                j++;
            }
        }
        
        private void UpdateListWithNewInformation(object sender, EventArgs e)
        {
            UpdateComboBoxWithAssignments();
        }

        private void RenameAssignmentButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Assignment_ComboBox.SelectedItem is DataRowView)) { MessageBox.Show("You must select an assignment first.", "Selection Needed"); return; }
            // ID 1 is the default assignment, and both rename and delete refuse it.
            if (DBHelper.CurrentAssignmentID == 1) { MessageBox.Show("You cannot rename the default assignment", "Info"); return; }
            NewOrRenameAssignment prompt = new NewOrRenameAssignment(false);
            prompt.ShowDialog();
            if (!prompt.cancelClicked)
            {
                // No ID is passed here, so the target comes from DBHelper's own state, which the
                // selection handler keeps in step with the combo box.
                DBHelper.UpdateAssignmentName(prompt.userEnteredName);
            }
            UpdateListWithNewInformation(null, null);
            ChangeDisplayedSelectedAssignment(null, null);

        }

        private void DeleteAssignmentButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Assignment_ComboBox.SelectedItem is DataRowView)) { MessageBox.Show("You must select an assignment first."); return; }
            if (DBHelper.CurrentAssignmentID == 1) { MessageBox.Show("You cannot delete the default assignment", "Info"); return; }
            var result = MessageBox.Show("Are you sure you want to delete the assignment? Your data will be lost.","Warning",MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                DBHelper.DeleteAssignment();
            }
            UpdateListWithNewInformation(null, null);
            ChangeDisplayedSelectedAssignment(null, null);
            
        }

        private void DeleteDataButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(Assignment_ComboBox.SelectedItem is DataRowView)) { MessageBox.Show("You must select an assignment first."); return; }
            var result = MessageBox.Show("Are you sure you want to delete the assignment data? Your data will be lost. Monitor progress in the main window.", "Warning", MessageBoxButton.YesNo);
            if (result == MessageBoxResult.No) { return; }
            // The shared worker is created on first use by whichever window needs it first.
            if (MainWindow.workerThread == null)
            {
                MainWindow.workerThread = new BackgroundWorker();
            }
            // IsBusy stops a second job from starting while any window's job is still running on
            // the shared worker.
            if (MainWindow.workerThread != null && !MainWindow.workerThread.IsBusy)
            {
                // Handlers are attached for this run only and removed in DeleteDataWorkerFinished;
                // left attached, a later metrics run on the same worker would also run this
                // deletion.
                MainWindow.workerThread.DoWork += WorkerDeleteDataDoWork;
                // These flags must be set before RunWorkerAsync, since ReportProgress throws
                // unless WorkerReportsProgress is true.
                MainWindow.workerThread.WorkerReportsProgress = true;
                MainWindow.workerThread.WorkerSupportsCancellation = true;
                MainWindow.workerThread.ProgressChanged += this.UpdateProgress;
                MainWindow.workerThread.RunWorkerCompleted += DeleteDataWorkerFinished;
                M.UpdateBar(10);
                M.SendMessage("Deleting assignment data");
                // RunWorkerAsync returns at once; DoWork runs on a thread-pool thread.
                MainWindow.workerThread.RunWorkerAsync();
            }
            else
            {
                MessageBox.Show("Another background task is running. Try again when the current task is finished", "Info", MessageBoxButton.OK);
            }

        }
        /// <summary>
        /// Runs off the UI thread. The worker is passed to DeleteAssignmentData so it can report
        /// progress on it, which reaches UpdateProgress.
        /// </summary>
        private void WorkerDeleteDataDoWork(object sender, DoWorkEventArgs e)
        {
           M.SendMessage("Deleting may take a few moments depending on how much data exist.");
           M.SendMessage("Deleting speed is dependent on harddrive writing speed.");
           M.SendMessage("Monitor the progress bar at the bottom.");
            DBHelper.DeleteAssignmentData(MainWindow.workerThread);
            M.UpdateBar(90);
        }

        /// <summary>
        /// Raised on the thread that started the worker. Removing all three handlers leaves the
        /// shared worker clean for the next job.
        /// </summary>
        private void DeleteDataWorkerFinished(object sender, RunWorkerCompletedEventArgs e)
        {
            M.SendMessage("Deleting data finished.");
            MainWindow.workerThread.DoWork -= WorkerDeleteDataDoWork;
            MainWindow.workerThread.RunWorkerCompleted -= DeleteDataWorkerFinished;
            MainWindow.workerThread.ProgressChanged -= this.UpdateProgress;
            MainWindow.updateBar(0);
        }
        /// <summary>
        /// ProgressChanged is raised on the starting thread, so the bar can be updated from this
        /// handler.
        /// </summary>
        private void UpdateProgress(object sender, ProgressChangedEventArgs e)
        {
            M.UpdateBar(e.ProgressPercentage);
        }

        /// <summary>
        /// This follows the same pattern as deleting data but attaches the metrics handlers, and it
        /// does not require a selected row.
        /// </summary>
        private void ShowAssignmentMetrics_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.workerThread == null)
            {
                MainWindow.workerThread = new BackgroundWorker();
            }
            if (MainWindow.workerThread != null && !MainWindow.workerThread.IsBusy)
            {
                MainWindow.workerThread.DoWork += CalculateAssignmentMetrics_DoWork;
                MainWindow.workerThread.WorkerReportsProgress = true;
                MainWindow.workerThread.WorkerSupportsCancellation = true;
                MainWindow.workerThread.ProgressChanged += this.UpdateProgress;
                MainWindow.workerThread.RunWorkerCompleted += CalculateAssignmentMetrics_Finished;

                M.UpdateBar(10);
                MainWindow.workerThread.RunWorkerAsync();
            }
            else
            {
                MessageBox.Show("Another background task is running. Try again when the current task is finished", "Info", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// The bar advances 20, 40, 60 and 80 between the queries. A summary is written only when
        /// both files and students are above zero, for example: "Bracket" contains 12 files and 30
        /// features submitted by 5 students. Otherwise the bar stays at 80 until the finished
        /// handler resets it.
        /// </summary>
        private void CalculateAssignmentMetrics_DoWork(object sender, DoWorkEventArgs e)
        {
            M.UpdateBar(20);
            var numFiles = DBHelper.GetNumberOfFilesInSelectedAssignment();
            M.UpdateBar(40);
            var numFeatures = DBHelper.GetNumberOfFeaturesInSelectedAssignment();
            M.UpdateBar(60);
            var numStudentsWhoSubmittedSomething = DBHelper.GetNumberOfStudentsWhoSubmittedSomething();
            M.UpdateBar(80);
            var AssignmentName = DBHelper.currentAssignmentName;
            if (numFiles > 0 && numStudentsWhoSubmittedSomething > 0)
            {
                M.SendMessage("");
                StringBuilder info = new StringBuilder();
                info.Append('"');
                info.Append(AssignmentName);
                info.Append("\" contains ");
                info.Append(numFiles);
                info.Append(" files and ");
                info.Append(numFeatures);
                info.Append(" features submitted by ");
                info.Append(numStudentsWhoSubmittedSomething);
                info.Append(" students.");
                M.SendMessage(info.ToString());
                M.UpdateBar(100);
            }
            else
            {
                M.SendMessage(AssignmentName + " has no data.");
            }
        }

        /// <summary>
        /// Mirrors DeleteDataWorkerFinished: it detaches this job's handlers so the shared worker
        /// can run another job.
        /// </summary>
        private void CalculateAssignmentMetrics_Finished(object sender, RunWorkerCompletedEventArgs e)
        {
            M.SendMessage("Metrics Calculation finished. ");
            MainWindow.workerThread.DoWork -= CalculateAssignmentMetrics_DoWork;
            MainWindow.workerThread.RunWorkerCompleted -= CalculateAssignmentMetrics_Finished;
            MainWindow.workerThread.ProgressChanged -= this.UpdateProgress;
            M.UpdateBar(0);
        }

        private void CopyAssignment_Click(object sender, RoutedEventArgs e)
        {
            if (!(Assignment_ComboBox.SelectedItem is DataRowView)) { MessageBox.Show("You must select an assignment first."); return; }
            var result = MessageBox.Show("The assignment settings and rubric settings will be copied. The student information will not be copied. Click 'Ok' to continue the copy task or 'Cancel' to exit. ", "Warning", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.Cancel) { return; }
            // Copy settings of the selected assignment into a NEW assignment. Adds new assignment to database as well as copies over rubric settings as well
            int oldId = DBHelper.CurrentAssignmentID;
            DBHelper.AddAssignmentWithName("Copy Of " + DBHelper.currentAssignmentName);
            // Reloading the list makes the new row exist before the combo box looks for it.
            UpdateListWithNewInformation(null, null);
            int newId = DBHelper.CurrentAssignmentID;
            DBHelper.CopyConfigurationsToNewAssignment(oldId,newId);   
            // The new ID is set again before reselecting, so the copy is the assignment the combo
            // box shows.
            DBHelper.CurrentAssignmentID = newId;
            ChangeDisplayedSelectedAssignment(null, null);
        }

        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
    }
}
