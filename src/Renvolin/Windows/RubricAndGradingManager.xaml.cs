/*
 * Manages the current assignment's rubric items and its student information. The grid is bound to
 * Config.RubricItemsCombined. The create, edit and delete actions change that list and then
 * recompute the weight sum. Changes reach the database through
 * DBHelper.UpdateOrAddRubricItemJoinFiles when the window closes, and also before an export and
 * after an import. Student information is imported on the shared MainWindow.workerThread:
 * UpdateStudentInfo attaches this window's handlers and UpdateFinished detaches them. Once data
 * has been collected for the assignment, the create and import buttons are disabled and the flag
 * is passed on to the edit dialogs.
 */
using Renvolin.ConfigurationNS;

namespace Renvolin.Windows
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Renvolin.Database;
    using Renvolin.GoogleAuthentication;
    using Renvolin.Utilities;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Interaction logic for RubricAndGradingManager.xaml
    /// </summary>
    public partial class RubricAndGradingManager : Window
    {
        /// <summary>
        /// Path chosen in the last student-information export this session; the import dialog
        /// offers it as its file name. It stays null until an export is made.
        /// </summary>
        private string rememberFilePath;
        /// <summary>
        /// Set on the UI thread before the worker starts, then read by WorkerUpdateStudentInfo on
        /// the background thread, so it must not change while an import runs.
        /// </summary>
        private string selectedFileWithNewStudentInfo;
        private GoogleAndGWDotComAuthenication googleAuthentication;
        /// <summary>
        /// Starts true and is only ever set false, by CheckMajorEditsAllowed_UpdateUI; every
        /// AddRubricItem dialog opened here receives it.
        /// </summary>
        internal bool majorEditsAllowed = true;

        /// <summary>
        /// The grid and sum are filled from Config before authentication starts. Authentication
        /// runs with Update_google_login_button as its completion handler, so the button text
        /// changes only after the servers answer.
        /// </summary>
        public RubricAndGradingManager()
        {
            this.InitializeComponent();
            this.FillRubricGrid();
            this.UpdateRubricItemsSum();
            this.CheckMajorEditsAllowed_UpdateUI();
            this.googleAuthentication = new GoogleAndGWDotComAuthenication();
            this.googleAuthentication.AuthenticateWithSevers_And_GetUserProfile(false, new RunWorkerCompletedEventHandler(this.Update_google_login_button));
        }

        /// <summary>
        /// Does nothing unless fully authenticated. A missing given_name leaves the token null, and
        /// string.Format prints the null name as empty. A missing family_name shows the login
        /// prompt text even though the user is authenticated.
        /// </summary>
        internal void Update_google_login_button(object sender, RunWorkerCompletedEventArgs e)
        {
            if (GoogleAndGWDotComAuthenication.DetermineIfFullyAuthenticated())
            {
                JToken givenNameToken;
                Config.user_info_google.TryGetValue("given_name", out givenNameToken);
                string givenName = (string)givenNameToken;
                JToken familyNameToken;
                if (Config.user_info_google.TryGetValue("family_name", out familyNameToken))
                {
                    string familyName = (string)familyNameToken;
                    string buttonText = string.Format("Google Login Options: Logged in as {0} {1}. ", givenName, familyName);
                    this.google_login_window_button.Content = buttonText;
                    return;
                }
                this.google_login_window_button.Content = "Login with a Google Account to enable";
            }
        }

        /// <summary>
        /// Any collected data for the selected assignment (count &gt; 0) locks major edits. With no
        /// collected data, the defaults from the XAML and the field stay in place.
        /// </summary>
        private void CheckMajorEditsAllowed_UpdateUI()
        {
            if (DBHelper.CountDataCollectionsForSelectedAssignment() > 0)
            {
                this.majorEditsAllowed = false;
                this.MajorEditsLable.Text = "Data has already been collected for this assignment, and part of the file analysis is already completed. Adding new rubric items or changing the \"Correct Answer\" file in a rubric item may result in incorrect grading. These edits have been blocked.";
                this.MajorEditsLable.Foreground = GWStyleBrushes.info;
                this.CreateRubricItemButton.IsEnabled = this.ImportRubricItemsButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Called from the constructor and again after an export or import, because those
        /// operations rebuild Config.RubricItemsCombined and the grid must be rebound to the new
        /// list.
        /// </summary>
        private void FillRubricGrid()
        {
            this.RubricGrid.ItemsSource = Config.RubricItemsCombined;
            this.RubricGrid.AutoGenerateColumns = true;
            this.RubricGrid.AutoGeneratingColumn += this.RubricGrid_AutoGeneratingColumn;
            this.RubricGrid.CanUserAddRows = false;
            this.RubricGrid.CanUserDeleteRows = false;
            this.RubricGrid.CanUserReorderColumns = false;
            this.RubricGrid.CanUserResizeColumns = false;
            this.RubricGrid.CanUserResizeRows = false;
            this.RubricGrid.SelectionMode = DataGridSelectionMode.Single;
            this.RubricGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
        }

        /// <summary>
        /// Keeps only the Name, FileName and PercentOfTotalGrade columns; setting e.Column to null
        /// stops WPF from creating a column for any other property.
        /// </summary>
        private void RubricGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            bool showColumn = false;
            if (e.PropertyName == "Name")
            {
                showColumn = true;
            }
            if (e.PropertyName == "FileName")
            {
                showColumn = true;
            }
            if (e.PropertyName == "PercentOfTotalGrade")
            {
                showColumn = true;
            }
            if (!showColumn)
            {
                e.Column = null;
            }
        }

        /// <summary>
        /// Sizes the columns once they exist. Passing nulls works because the size handler never
        /// reads its arguments.
        /// </summary>
        private void RubricGrid_Loaded(object sender, RoutedEventArgs e)
        {
            this.RubricGrid_SizeChanged(null, null);
        }

        /// <summary>
        /// Splits the width evenly over the columns, so the three kept columns each get a third;
        /// for example, a grid 900 px wide gives each column 300 px.
        /// </summary>
        private void RubricGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double gridWidth = this.RubricGrid.ActualWidth;
            foreach (DataGridColumn column in this.RubricGrid.Columns)
            {
                column.Width = new DataGridLength(gridWidth / 3d);
            }
        }

        /// <summary>
        /// After the modal dialog closes, focus returns to the grid and the sum is recomputed from
        /// Config.RubricItemsCombined to reflect whatever the dialog changed.
        /// </summary>
        private void CreateRubricItemButton_Click(object sender, RoutedEventArgs e)
        {
            AddRubricItem addRubricItemWindow = new AddRubricItem(0, false, this.majorEditsAllowed);
            addRubricItemWindow.ShowDialog();
            this.RubricGrid.Focus();
            this.UpdateRubricItemsSum();
        }

        /// <summary>
        /// An empty grid and a missing selection are checked separately to give distinct messages.
        /// The grid's SelectedIndex is passed on as the position of the item to edit.
        /// </summary>
        private void EditRubricItemButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.RubricGrid.Items.Count == 0)
            {
                MessageBox.Show("No items to edit. ");
                return;
            }
            if (this.RubricGrid.SelectedIndex == -1)
            {
                MessageBox.Show("No items selected. ");
                return;
            }
            new AddRubricItem(this.RubricGrid.SelectedIndex, true, this.majorEditsAllowed) { majorEditsAllowed = this.majorEditsAllowed }.ShowDialog();
            this.RubricGrid.Focus();
            this.UpdateRubricItemsSum();
        }

        /// <summary>
        /// An empty rubric sums to 0 and is treated as fine, like a full 100. For example, weights
        /// of 40, 35 and 25 give 100.0 and a clear background, while 40 and 35 give 75.0 and the
        /// warning brush. N1 formats the sum to one decimal place.
        /// </summary>
        private void UpdateRubricItemsSum()
        {
            double sum = Convert.ToDouble(Config.RubricItemsCombined.Sum(x => x.PercentOfTotalGrade));
            this.SumOfRubricItemWeights.Text = sum.ToString("N1");
            Brush background;
            if (sum == 100d || sum == 0d)
            {
                background = GWStyleBrushes.clear;
            }
            else
            {
                background = GWStyleBrushes.warning;
            }
            this.labelSumOfRubriItemWeights.Background = background;
        }

        /// <summary>
        /// Nothing is deleted from the database here. The item is queued in
        /// Config.rubricItemsToDelete, then removed from the bound list. ElementAt reads it before
        /// RemoveAt, while SelectedIndex still points at it. The sum is refreshed even when the
        /// user answers No.
        /// </summary>
        private void DeleteRubricItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.RubricGrid.Items.Count == 0)
            {
                MessageBox.Show("No items to edit. ");
                return;
            }
            if (this.RubricGrid.SelectedIndex == -1)
            {
                MessageBox.Show("No items selected. ");
                return;
            }
            string message = "Are you sure that you want to delete the selected rubric item. Any saved data will be lost?";
            string caption = "Data Deletion";
            if (MessageBox.Show(message, caption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                RubricItemJoinFile itemToDelete = Config.RubricItemsCombined.ElementAt(this.RubricGrid.SelectedIndex);
                Config.rubricItemsToDelete.Add(itemToDelete);
                Config.RubricItemsCombined.RemoveAt(this.RubricGrid.SelectedIndex);
            }
            this.UpdateRubricItemsSum();
        }

        /// <summary>
        /// Every way of closing the window runs this handler: the Save button, Escape and the title
        /// bar. Rubric changes go to the database first, then the saveable configuration is written
        /// to file.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            DBHelper.UpdateOrAddRubricItemJoinFiles();
            PersistentData.Save_saveable_configurations_to_file();
        }

        /// <summary>
        /// The chosen path is remembered so a later import in this session starts from the same
        /// file.
        /// </summary>
        private void ExportStudentInfoButton_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog())
            {
                saveDialog.AddExtension = true;
                saveDialog.DefaultExt = "csv";
                saveDialog.FileName = "saveStudentInfo";
                saveDialog.Filter = "csv file (*.csv)|*.csv";
                saveDialog.FilterIndex = 0;
                saveDialog.AutoUpgradeEnabled = true;
                saveDialog.OverwritePrompt = true;
                if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filePath = saveDialog.FileName;
                    this.rememberFilePath = filePath;
                    DBHelper.ExportStudentInformationToFile(filePath);
                }
            }
        }

        /// <summary>
        /// The second FileName assignment replaces "saveStudentInfo" with the remembered export
        /// path, which is null if nothing was exported this session. The file is checked for locks
        /// before the background import starts.
        /// </summary>
        private void ImportStudentInfoButton_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog())
            {
                openDialog.DefaultExt = "csv";
                openDialog.FileName = "saveStudentInfo";
                openDialog.Filter = "csv file (*.csv)|*.csv";
                openDialog.FilterIndex = 0;
                openDialog.FileName = this.rememberFilePath;
                if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.selectedFileWithNewStudentInfo = openDialog.FileName;
                    FileInfo selectedFile = new FileInfo(this.selectedFileWithNewStudentInfo);
                    if (this.IsFileLocked(selectedFile))
                    {
                        MessageBox.Show("Another task is using the selected file. Please close the other program and try again.", "File In Use", MessageBoxButton.OK);
                        return;
                    }
                    this.UpdateStudentInfo();
                }
            }
        }

        /// <summary>
        /// MainWindow.workerThread is shared, so handlers are attached only when it is idle; a busy
        /// worker gets a message instead. The bar is set to 10 before RunWorkerAsync as a visible
        /// start. UpdateFinished must detach these same handlers, or the next task on this worker
        /// would run them again.
        /// </summary>
        private void UpdateStudentInfo()
        {
            if (MainWindow.workerThread == null)
            {
                MainWindow.workerThread = new BackgroundWorker();
            }
            if (MainWindow.workerThread != null && !MainWindow.workerThread.IsBusy)
            {
                MainWindow.workerThread.DoWork += this.WorkerUpdateStudentInfo;
                MainWindow.workerThread.WorkerReportsProgress = true;
                MainWindow.workerThread.WorkerSupportsCancellation = true;
                MainWindow.workerThread.ProgressChanged += this.UpdateProgress;
                MainWindow.workerThread.RunWorkerCompleted += this.UpdateFinished;
                M.UpdateBar(10);
                M.SendMessage("Updating student information");
                MainWindow.workerThread.RunWorkerAsync();
                return;
            }
            MessageBox.Show("Another background task is running. Try again when the current task is finished", "Info", MessageBoxButton.OK);
        }

        /// <summary>
        /// Detaches exactly the three handlers UpdateStudentInfo attached, leaving the shared
        /// worker free for other tasks, then resets the progress bar to 0.
        /// </summary>
        private void UpdateFinished(object sender, RunWorkerCompletedEventArgs e)
        {
            // An import that threw is reported, not shown as finished.
            if (e.Error != null)
            {
                M.SendMessage("An error occurred: " + e.Error.Message);
                ErrorReporting.ReportError(e.Error);
            }
            else
            {
                M.SendMessage("Finished Updating Student Information");
            }
            MainWindow.workerThread.DoWork -= this.WorkerUpdateStudentInfo;
            MainWindow.workerThread.RunWorkerCompleted -= this.UpdateFinished;
            MainWindow.workerThread.ProgressChanged -= this.UpdateProgress;
            MainWindow.updateBar.Invoke(0);
        }

        /// <summary>
        /// Forwards the worker's percentage to the main window's progress bar.
        /// </summary>
        private void UpdateProgress(object sender, ProgressChangedEventArgs e)
        {
            M.UpdateBar(e.ProgressPercentage);
        }

        /// <summary>
        /// Runs on the background thread, so it only reads the stored path and touches no controls.
        /// </summary>
        private void WorkerUpdateStudentInfo(object sender, DoWorkEventArgs e)
        {
            DBHelper.ImportStudentInformationFromFile(this.selectedFileWithNewStudentInfo);
        }

        /// <summary>
        /// Tries an exclusive read open; any IOException counts as locked. FileNotFoundException is
        /// an IOException, so a missing file also reports as locked. Any other exception type
        /// propagates to the caller. The finally block closes a successful open, so the check
        /// itself leaves no handle open.
        /// </summary>
        protected virtual bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Closing is enough, because Window_Closing performs the database and configuration saves.
        /// </summary>
        private void SaveRubricButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Escape goes through the same Closing save as the Save button.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Pending edits are saved first so the file matches the database. Each exported item comes
        /// from Clone, and its IdRubricItem is set to 0 and its Assignment_Id to 1 on the clone
        /// only. ExportRubricItem is created and discarded, so its constructor writes the file. Any
        /// exception, including one from the dialog or the save, shows "Export Failed." and is
        /// reported.
        /// </summary>
        private void ExportRubricItems(object sender, RoutedEventArgs e)
        {
            try
            {
                using (System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog())
                {
                    saveDialog.AddExtension = true;
                    saveDialog.DefaultExt = "ru";
                    saveDialog.FileName = DBHelper.currentAssignmentName + "_rubric_items.ru";
                    saveDialog.Filter = "rubric file (*.ru)|*.ru";
                    saveDialog.FilterIndex = 0;
                    saveDialog.AutoUpgradeEnabled = true;
                    saveDialog.OverwritePrompt = true;
                    if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string filePath = saveDialog.FileName;
                        // Pending edits are written first so the exported items match the
                        // database. The write replaces the list, so the grid is rebound to it.
                        DBHelper.UpdateOrAddRubricItemJoinFiles();
                        this.FillRubricGrid();
                        List<RubricItemJoinFile> currentItems = Config.RubricItemsCombined.ToList();
                        List<RubricItemJoinFile> exportItems = new List<RubricItemJoinFile>();
                        foreach (RubricItemJoinFile item in currentItems)
                        {
                            RubricItemJoinFile copy = item.Clone();
                            copy.IdRubricItem = 0L;
                            copy.Assignment_Id = 1L;
                            exportItems.Add(copy);
                        }
                        new ExportRubricItem(filePath, exportItems, true);
                        MessageBox.Show("Completed Export", "Finished", MessageBoxButton.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Export Failed.", "Finished", MessageBoxButton.OK);
                ErrorReporting.ReportError(ex);
            }
        }

        /// <summary>
        /// Cancelling the dialog returns without a message. The chosen file is opened as a
        /// temporary database. Its rubric item ids and both database contexts go into
        /// ImportSettings, targeting the current assignment. After the copy, the rubric items are
        /// saved, and the grid is rebound and the sum recomputed. Any exception shows "Import
        /// Failed." and is reported.
        /// </summary>
        private void ImportRubricItems(object sender, RoutedEventArgs e)
        {
            try
            {
                using (System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog())
                {
                    openDialog.AddExtension = true;
                    openDialog.DefaultExt = "ru";
                    openDialog.FileName = DBHelper.currentAssignmentName + "_rubric_items.ru";
                    openDialog.Filter = "rubric file (*.ru)|*.ru";
                    openDialog.FilterIndex = 0;
                    openDialog.AutoUpgradeEnabled = true;
                    if (openDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    ImportRubricItem importer = new ImportRubricItem(openDialog.FileName);
                    ImportSettings settings = new ImportSettings();
                    settings.id_assignment_target_assignment = DBHelper.CurrentAssignmentID;
                    settings.id_rubric_item_from_temp_db = importer.GetAllRubricItemIdsInTempDb();
                    settings.permanent_db_context = DBHelper.DBcontext1;
                    settings.temp_db_context = importer.db_context_for_temp_Db;
                    importer.CopyRubricItemJoinFileToDB(settings);
                    DBHelper.UpdateOrAddRubricItemJoinFiles();
                    MessageBox.Show("Completed Import.", "Finished", MessageBoxButton.OK);
                    this.FillRubricGrid();
                    this.UpdateRubricItemsSum();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Import Failed. ", "Finished", MessageBoxButton.OK);
                ErrorReporting.ReportError(ex);
            }
        }

        /// <summary>
        /// Opens the login window modally and passes it this window.
        /// </summary>
        private void click_open_google_signin(object sender, RoutedEventArgs e)
        {
            GoogleloginWindow loginWindow = new GoogleloginWindow(this);
            loginWindow.ShowDialog();
        }

        /// <summary>
        /// This checkbox and UseCalvirioDotCom_checkbox are kept opposite. The IsLoaded guard skips
        /// the handlers while the XAML is still initialising.
        /// </summary>
        private void Word_Mail_merge_checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                this.UseCalvirioDotCom_checkbox.IsChecked = !this.MSWord_mail_merge_checkbox.IsChecked;
            }
        }

        /// <summary>
        /// Mirror of Word_Mail_merge_checked: checking this box clears the Word mail-merge box.
        /// </summary>
        private void UseCalvirioDotCom_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                this.MSWord_mail_merge_checkbox.IsChecked = !this.UseCalvirioDotCom_checkbox.IsChecked;
            }
        }
    }
}
