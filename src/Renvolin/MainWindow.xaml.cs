/*
 * The main window hands its status-display methods to the message log M and subscribes them to
 * events from RunReadynessStatus, Config, DBHelper and LicenseManager. Long jobs run on one static
 * BackgroundWorker: each job button checks that it is idle, attaches its own handlers, disables
 * the configuration controls and starts it, and the matching completed handler detaches them. A
 * data collection that is not cancelled chains into the re-analysis job, whose completion
 * re-enables the controls and may exit the process. Closing asks before abandoning a busy job,
 * then shuts SolidWorks and the database connection.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using SolidWorks.Interop.sldworks;
using System.Windows.Forms;
using Renvolin.DataProcessing;
using System.Windows.Media;
using DataTable = System.Data.DataTable;
using Renvolin.Utilities;
using Renvolin.Windows;
using Renvolin.ConfigurationNS;
using LicenseManager = Renvolin.ConfigurationNS.LicenseManager;
using System.IO;
using System.Windows.Documents;
using Path = System.IO.Path;
using Task = System.Threading.Tasks.Task;

using Renvolin.Database;

namespace Renvolin
{
    public partial class MainWindow : Window
    {
        #region variables
        /// <summary>
        /// These delegates stay null until RegisterUIwithConfiguration assigns them during
        /// construction, and each points at a method of this window that writes to its WPF
        /// controls.
        /// </summary>
        public static UpdateString ShowMessage = null;
        public static UpdateString ShowPopUpWindow = null;
        public static UpdateStringHyperLink ShowMessage_asHyperLink = null;
        public static UpdateString UpdateETAtext = null;
        public static UpdateStatusBarDelegate updateBar;
        
        /// <summary>
        /// One worker serves every job: data collection, re-analysis and the double-click
        /// experiments, which is why each job attaches its handlers just before starting and
        /// removes them afterwards.
        /// </summary>
        public static BackgroundWorker workerThread = new BackgroundWorker();
        public static MainWindow main;
        public delegate void UpdateBoxColor(System.Windows.Media.Color c);

        #endregion variables

        /// <summary>
        /// Construction order matters: InitializeComponent must create the controls before
        /// RegisterUIwithConfiguration runs, because registration ends with a status check whose
        /// events write straight into those controls.
        /// </summary>
        public MainWindow()
        {
            MutexLock.CheckForOtherRunningCopiesOfGarterel();
            main = this;//make this instance of mainWindow avaible to all

            InitializeComponent(); //initialize GUI componets

            RegisterUIwithConfiguration(); //register UIs with the configuration class

            // The data-collection and experiment paths set these flags again before they start,
            // while re-analysis relies on the values set here.
            workerThread.WorkerReportsProgress = true;
            workerThread.WorkerSupportsCancellation = true;
            StartupProcesses sp = new StartupProcesses();


            }
        //NOTE: this method shows the main GUI w/o the programmer knowing about it. 
        internal void Window_Loaded(object sender, EventArgs e)
        {

            //make sure mainwindow is visible- before showing message
            this.WindowState = WindowState.Minimized;
            this.Show();
            // Maximizing after showing the window while minimized makes it appear at full size.
            this.WindowState = WindowState.Maximized;

        }


     
      
        /// <summary>
        /// Handed to M as the progress callback; it sets the bar directly, so it has to run on the
        /// UI thread.
        /// </summary>
        internal void UpdateProgressBar(int percentUpdate)
        {
            ProgressBarOfJobStatus.Value = percentUpdate;
        }

        internal void ShowPopUpWindowWithMessage(string message)
        {
            
            // Modal with a single OK button, so the caller blocks until the user dismisses it.
            System.Windows.MessageBox.Show(message, "Important!", MessageBoxButton.OK);
        }
        public void RegisterUIwithConfiguration()
        {
            //
            //register events in here
            //
            ShowMessage = UpdateStatusMethod;
            UpdateETAtext = UpdateETAtextOnMainform;
            ShowMessage_asHyperLink = UpdateStatusMethod_asHyperLink;
            ShowPopUpWindow = ShowPopUpWindowWithMessage;
            //sets up the method that needs to be called when UI is available

            RunReadynessStatus.UpdateAnalysisReadynessStatus += UpdateAnalysisReadyNessStatus;
            // Readiness events carry display text and a brush, plus an enabled flag for the
            // analysis and grading sections, and each handler copies them onto its own controls.
            RunReadynessStatus.UpdateRootFolderUI += UpdateRootFolderUI;
            RunReadynessStatus.UpdateAssignmentUI += UpdateAssignmentUI;
            RunReadynessStatus.UpdateGradingUIonMainWindow += UpdateGradingUI;
            RunReadynessStatus.UpdateDataCollectionUIstatus += UpdateDataCollectionUI;
            Config.UpdateRootPath += UpdateRootFolderTexBox;
            // Two handlers share the assignment-change event and run in the order they were
            // subscribed.
            DBHelper.SelectedAssignmentIDchange += UpdateUI_SelectedAssignmentChange;
            DBHelper.SelectedAssignmentIDchange += UpdateSelectionOfRubricAndGrading;
            LicenseManager.LicenseInfoUpdated += License_LicenseInfoUpdated;
            // This delegate, like the others, must be assigned before M.Register receives it;
            // assigned afterwards, M would have been handed null.
            updateBar = UpdateProgressBar;
            // The message log (M) hands its messages, progress and links to this window.
            M.Register(ShowMessage, updateBar, UpdateETAtext, ShowMessage_asHyperLink);
            // Runs last, after every subscription above, so the initial readiness results reach
            // the status boxes instead of being raised with no listener attached.
            RunReadynessStatus.CheckAllSystems();
        }

        /// <summary>
        /// Registered with M as the ETA callback; the re-analysis completion handler also calls it
        /// through UpdateETAtext.
        /// </summary>
        private void UpdateETAtextOnMainform(string newString)
        {
            ETAstatusTexBlock.Text = newString;
        }

        private void License_LicenseInfoUpdated()
        {
            // Writes the license's long status text to the message log whenever LicenseManager
            // reports new license information.
            M.SendMessage(Config.gw_license.Status_Long());
        }

        private void UpdateDataCollectionUI(string text, Brush brush)
        {
            DataCollectionStatusText.Text = text;
            DataCollectionStatusText.Foreground = brush;
   
            
        }

        private void UpdateGradingUI(string text, Brush brush, bool enabled)
        {
            // The enabled flag drives only the rubric button; the text and brush describe the
            // grading status.
            RubricButton.IsEnabled = enabled;
            RubricGradingTextBox.Text = text;
            RubricGradingTextBox.Foreground = brush;
        }

        private void UpdateSelectionOfRubricAndGrading(object sender, EventArgs args)
        {
        }
        private void UpdateUI_SelectedAssignmentChange(object sender, EventArgs args)
        {
            // Reads the current name from DBHelper rather than from the event arguments, which are
            // ignored.
            AssignmentNameTextBox.Text = DBHelper.currentAssignmentName;

        }
        internal void UpdateRootFolderTexBox(object sender, StringArgs args)
        {
            // Mirrors the path that Config sends with UpdateRootPath into the root folder text
            // box.
            RootFolderTextBox.Text = args.message;
        }
        public void UpdateRootFolderUI(string text, Brush b)
        {
            RootFolderStatusTextBox.Text = text;
            RootFolderStatusTextBox.Foreground = b;
        }
        public void UpdateAssignmentUI(string text, Brush b)
        {
            AssignmentStatusTextBox.Text = text;
            AssignmentStatusTextBox.Foreground = b;
        }
   
        private void BrowseForRootFolder(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            folderBrowserDialog1.Description = "Select the directory that has the student submissions.";
            folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;
            // Only an OK result changes Config.RootPath; cancelling the dialog leaves the existing
            // root folder as it was.
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Config.RootPath = folderBrowserDialog1.SelectedPath;
            }

        }

     
        private void RootFolderTextBox_Leave(object sender, EventArgs e)
        {
            // Quotes and spaces are stripped from both ends only, so a pasted path such as
            // "C:\Subs" followed by a space becomes C:\Subs while spaces inside the path survive.
            Config.RootPath = RootFolderTextBox.Text.Trim('"',' ');
        }

        private void UpdateAnalysisReadyNessStatus(string text , Brush b, bool enabled)
        {
            AnalysisReadyStatusTextBox.Text = text;
            AnalysisReadyStatusTextBox.Foreground = b;
            // One flag drives start, stop and re-analyze together, so all three are either usable
            // or not.
            this.StartAnalysisButton.IsEnabled = enabled;
            this.StopAnalysisButton.IsEnabled = enabled;
            this.ReAnalyzeButton.IsEnabled = enabled;
        }

        private void AssignmentManagerButtonClick(object sender, EventArgs e)
        {
            new Windows.AssignmentManager().ShowDialog();
        }
        
        private void DataCollectionManagerButtonClick(object sender, EventArgs e)
        {
            Windows.DataCollectionManager dataCollectionManager = new Windows.DataCollectionManager();
            dataCollectionManager.ShowDialog();

            // Set after the dialog closes however it was closed, then the data-collection settings
            // are checked again so the status text reflects any edits.
            Config.userClickedDataCollectionManager = true;
            RunReadynessStatus.CheckDataCollectionSettings();
        }

       

        private void UpdateStatusMethod(string update)
        {
           // Each status line becomes its own Run with a trailing newline, appended to the end of
           // the information paragraph.
           informationParagraph.Inlines.Add(new Run(update + "\n"));
        }

        /// <summary>
        /// use when adding links or other interactive texts to informationBox.
        /// use this method un invoke to avoide thread issues
        /// 
        /// for examples: see method  "MenuItem_Contact_Click"
        /// </summary>
        /// <param name="textToShow"></param>
        /// <param name="hyperlink"></param>
        private void UpdateStatusMethod_asHyperLink(string textToShow, string hyperlink)
        {
            // The newline sits inside the link text, so the next message starts on a fresh line.
            Hyperlink hl = new Hyperlink(new Run(textToShow + "\n"));
            // new Uri(string) throws for text that is not a well-formed absolute URI, so a bad
            // link fails here before anything is added to the paragraph.
            hl.NavigateUri = new Uri(hyperlink);
            hl.IsEnabled = true;

            // The try is inside the handler: Process.Start throws at navigation, when the link is
            // clicked.
            hl.RequestNavigate += new System.Windows.Navigation.RequestNavigateEventHandler((sender, args) =>
            {
                try
                {
                    Process.Start(args.Uri.ToString());
                }
                catch
                {
                    "Cannot open the file. Likely, it doesn't exist.".SendMessage();
                }
            });
            // The link is added only after its navigation handler is attached, so clicking it goes
            // through the try block.
            informationParagraph.Inlines.Add(hl);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (workerThread != null)
            {
                // A busy worker triggers a Yes/No prompt; answering Yes does not cancel the job,
                // and shutdown carries on with the worker still running.
                if (workerThread.IsBusy)
                {
                    MessageBoxResult result1 = System.Windows.MessageBox.Show("A task is still running. You should wait till it is finished before exiting." +
                        "Do you want to exit anyway? ",
                     "Warning",
                     MessageBoxButton.YesNo);
                    if(result1 == MessageBoxResult.No)
                    {
                        // Cancelling the Closing event keeps the window open, and the return skips
                        // the SolidWorks and database shutdown below.
                        e.Cancel = true;
                        return;
                    }

                }
               
            }

            // Reached whenever the close proceeds, whether or not a job was running.
            SolidworksManager.CloseSW();

          
            DBHelper.CloseConnectionDB(DBHelper.DBcontext1);

            
        }
        #region mainform_buttons
        private string GetInformationBoxText()
        {
            // A TextRange spanning the whole document returns the box's contents as plain text,
            // without links or formatting.
            var textRange = new TextRange(
            // TextPointer to the start of content in the RichTextBox.
                InformationBox.Document.ContentStart,
            // TextPointer to the end of content in the RichTextBox.
                InformationBox.Document.ContentEnd
                );

            return textRange.Text;
        }

        private void RubricButton_Click(object sender, RoutedEventArgs e)
        {
            Windows.RubricAndGradingManager rubricAndGradingManager = new Windows.RubricAndGradingManager();
            rubricAndGradingManager.ShowDialog();
            // Rechecked after the dialog closes so the grading status and rubric button reflect
            // any changes made in it.
            RunReadynessStatus.CheckGradingAndRubricSettingsandUpdateUI();

        }

        private void BrowseForRootFolder(object sender, RoutedEventArgs e)
        {
            // The using block disposes the WinForms dialog once the chosen path has been copied to
            // Config.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.ShowNewFolderButton = true;
                dialog.Description = "The root folder contains the student submissions";
                var test = dialog.ShowDialog();
                if (test == System.Windows.Forms.DialogResult.OK)
                {
                    Config.RootPath = dialog.SelectedPath;
                }

            }
        }
        private void AdvancedOptionsButton_Click(object sender, RoutedEventArgs e)
        {
            Windows.AdvancedConfigurationManager advanced = new Windows.AdvancedConfigurationManager();
            advanced.ShowDialog();


        }
        private void RegistrationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            RegistrationManager registrationManager = new RegistrationManager();
            registrationManager.ShowDialog();
        }

        public void StartAnalysisButton_Click(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException on a busy worker, so a second start
            // is refused with a message instead.
            if (workerThread.IsBusy)
            {
                M.SendMessage("Garterel is already running a process.");
                return;
            }

            // Handlers are attached per run and removed in
            // WorkerThread_RunWorkerCompletedMainAnalysis; without that removal, the next job on
            // the shared worker would run data collection as well.
            workerThread.DoWork += WorkerThread_DoWorkMainAnalysis;
            workerThread.WorkerReportsProgress = true;
            workerThread.WorkerSupportsCancellation = true;

            workerThread.ProgressChanged += WorkerThread_ProgressChangedForMainAnalysis;
            workerThread.RunWorkerCompleted += WorkerThread_RunWorkerCompletedMainAnalysis;
            // Controls are disabled before the worker starts, so the configuration cannot be
            // changed mid-run.
            ChangeAbilityToModifyConfigurations(isEnabled: false);
            workerThread.RunWorkerAsync();
        }

        /// <summary>
        /// This method leaves StopAnalysisButton as it is, while the other job and configuration
        /// buttons follow isEnabled.
        /// </summary>
        private void ChangeAbilityToModifyConfigurations(bool isEnabled)
        {
            AssignmentManagerButton.IsEnabled = isEnabled;
            ButtonBrowseForRootFolder.IsEnabled = isEnabled;
            RootFolderTextBox.IsEnabled = isEnabled;
            DataCollectionManagerButton.IsEnabled = isEnabled;
            RubricButton.IsEnabled = isEnabled;
            AdvancedOptionsButton.IsEnabled = isEnabled;
            StartAnalysisButton.IsEnabled = isEnabled;
            ReAnalyzeButton.IsEnabled = isEnabled; 
            
        }

        private void WorkerThread_RunWorkerCompletedMainAnalysis(object sender, RunWorkerCompletedEventArgs e)
        {
            // Detaching first means the re-analysis started at the end of this handler runs only
            // its own handlers on the shared worker.
            workerThread.DoWork -= WorkerThread_DoWorkMainAnalysis;
            workerThread.ProgressChanged -= WorkerThread_ProgressChangedForMainAnalysis;
            workerThread.RunWorkerCompleted -= WorkerThread_RunWorkerCompletedMainAnalysis;
            ProgressBarOfJobStatus.Value = 0;
            // The ETA box gets this text whatever the outcome, including a cancel.
            ETAstatusTexBlock.Text = "Finished Collecting data. ";
            // First, handle the case where an exception was thrown.
            if (e.Error != null)
            {
                // An error is reported but, unlike a cancel, still falls through to the re-export
                // at the end.
                M.SendMessage("An error occurred: " + e.Error.Message);
                M.SendMessage("Results will likely be corrupted.");
                Renvolin.Utilities.ErrorReporting.ReportError(e.Error);
            }
            else if (e.Cancelled)
            {
                // Next, handle the case where the user canceled 
                // the operation.
                // Note that due to a race condition in 
                // the DoWork event handler, the Cancelled
                // flag may not have been set, even though
                // CancelAsync was called.
                M.SendMessage("Job Canceled");
                // A cancelled collection re-enables the controls itself and returns, so no
                // re-export follows.
                ChangeAbilityToModifyConfigurations(isEnabled: true);
                return;
            }
            else
            {
                M.SendMessage("Data Collection Finished");
            }
            // Success and error both chain into re-analysis with null arguments; that job disables
            // the controls again, and its completion handler is what finally re-enables them.
            ReAnalyzeButton_Click(null, null);
        }
        private void WorkerThread_ProgressChangedForMainAnalysis(object sender, ProgressChangedEventArgs e)
        {
            // Shows the percentage the analysis reports through the shared worker.
            ProgressBarOfJobStatus.Value = e.ProgressPercentage;
        }

        private void WorkerThread_DoWorkMainAnalysis(object sender, DoWorkEventArgs e)
        {
            // Created inside DoWork, on the worker's thread, with a fresh instance for each run.
            Analysis analysis = new Analysis();

            // The worker is passed in so the collection can report progress and check
            // CancellationPending; a collection ended by Stop ends the job as cancelled.
            e.Cancel = analysis.PerformDataCollection(workerThread);


        }


        #endregion mainform_buttons

        #region Results

        #region helper Methods

        private void InformationBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            //if the text box is changed: set focus to end
            InformationBox.ScrollToEnd();
        }
        #endregion helper Methods


        #region reanalysis

        /// <summary>
        /// Public and called from the data-collection completion handler with null arguments, which
        /// this method never reads.
        /// </summary>
        public void ReAnalyzeButton_Click(object sender, RoutedEventArgs e)
        {
            if (workerThread.IsBusy)
            {
                M.SendMessage("A job is already running. Wait till it is finished, then try again");
                return;
            }
            workerThread.DoWork += WorkerThread_DoWorkReanalyzeData;
            workerThread.ProgressChanged += WorkerThread_ProgressChangedReanalyzeData;
            ChangeAbilityToModifyConfigurations(isEnabled: false);
            workerThread.RunWorkerCompleted += WorkerThread_RunWorkerCompletedReanalyzeData;
            workerThread.RunWorkerAsync();
            // The bar turns indeterminate after the job starts and is reset in the completion
            // handler; while indeterminate, reported progress values are not shown.
            ProgressBarOfJobStatus.IsIndeterminate = true;
            
        }

        private void WorkerThread_RunWorkerCompletedReanalyzeData(object sender, RunWorkerCompletedEventArgs e)
        {
            // Controls come back first, whatever the outcome, before the handlers are detached.
            ChangeAbilityToModifyConfigurations(isEnabled: true);
            workerThread.DoWork -= WorkerThread_DoWorkReanalyzeData;
            workerThread.ProgressChanged -= WorkerThread_ProgressChangedReanalyzeData;
            workerThread.RunWorkerCompleted -= WorkerThread_RunWorkerCompletedReanalyzeData;

            // First, handle the case where an exception was thrown.
            if (e.Error != null)
            {
                // Errors here are only written to the log, not passed to ErrorReporting as
                // data-collection errors are.
                M.SendMessage("-------- \n");
                M.SendMessage("Error while exporting results \n");
                M.SendMessage("--------\n");
                M.SendMessage("Details:\n");
                M.SendMessage(e.Error.Message);
                M.SendMessage("To help with improve Garterel, please email the above messaage to help@gradingtools.example. Please include a description of what you were doing when the error occured. \n");
            }
            else if (e.Cancelled)
            {
                // Next, handle the case where the user canceled 
                // the operation.
                // Note that due to a race condition in 
                // the DoWork event handler, the Cancelled
                // flag may not have been set, even though
                // CancelAsync was called.
                M.SendMessage("Export results task: canceled \n");
            }
            else
            {
                M.SendMessage(Config.line);
                M.SendMessage("Finshed");
                M.SendMessage(Config.line);
            }
            ProgressBarOfJobStatus.Value = 0;
            UpdateETAtext("Finished");
            // Turning indeterminate off after zeroing the value leaves an empty bar.
            ProgressBarOfJobStatus.IsIndeterminate = false;

            // Exit(0) ends the process without the Closing handler, so SolidWorks and the database
            // are closed here as Window_Closing does.
            if(Config.closeGarterelWhenAnalysisFinished == true)
            {
                M.SendMessage("Closing GW \n");
                SolidworksManager.CloseSW();
                DBHelper.CloseConnectionDB(DBHelper.DBcontext1);
                // Exit code 0 is used whatever the job's outcome, since this branch does not look
                // at e.
                System.Environment.Exit(0);
            }
        }

        private void WorkerThread_ProgressChangedReanalyzeData(object sender, ProgressChangedEventArgs e)
        {
            ProgressBarOfJobStatus.Value = e.ProgressPercentage;
        }

        private void WorkerThread_DoWorkReanalyzeData(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread and passes the shared worker on to ReExportSavedData.
            M.SendMessage("Analyzing data for the selected assignment");
            Analysis ana = new Analysis();
            ana.ReExportSavedData(MainWindow.workerThread);
        }



        #endregion reanalysis

        #endregion Results

        private void FlowDocument_Click(object sender, RoutedEventArgs e)
        {

        }

        private void InformationBox_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the clicked link's URI through Process.Start.
            Process.Start(e.Uri.ToString());
        }

        private void StopAnalysisButton_Click(object sender, RoutedEventArgs e)
        {
            // Both notices are logged even when no job is running.
            M.SendMessage("Stop current job requested.");
            M.SendMessage("Job will stop at next available end point");
            // Only sets CancellationPending; the job stops when the analysis code checks it, and a
            // stopped data collection then ends as cancelled.
            workerThread.CancelAsync();
        }

        #region logo_hotlinks
        private void MenuItem_Contact_Click(object sender, RoutedEventArgs e)
        {
            // The page is opened in the browser and also written to the log as a clickable link.
            string url = "https://gradingtools.example/index.php/pages/view/contact";
            Process.Start(url);
            M.SendMessage("Contact form is online at");
            // Dispatcher.Invoke runs the hyperlink method synchronously on the UI thread.
            Dispatcher.Invoke(ShowMessage_asHyperLink, url, url);
            M.SendMessage("\nOr email");
            string showEmail = "help@gradingtools.example";
            // The link target is a mailto URI carrying a subject, while the visible text is the
            // bare address.
            url = "mailto:help@gradingtools.example?Subject=GarterelHelp";
            Dispatcher.Invoke(ShowMessage_asHyperLink, showEmail, url);
        }
        private void MenuItem_UserManul_help_Click(object sender, RoutedEventArgs e)
        {
            string url = "https://gradingtools.example/index.php/usermanual/view";
            Process.Start(url);

            // Here the visible link text already includes the URL itself.
            string text = $"User manual is online at {url}\n";
            Dispatcher.Invoke(ShowMessage_asHyperLink, text, url);
        }


        private void ExitMenuOption_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closing, so the busy-job prompt and the SolidWorks and database
            // shutdown in Window_Closing apply to the menu exit too.
            this.Close();
        }
        #endregion logo_hotlinks

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

        }

        private void InformationBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            // The root folder box doubles as a command entry: the exact texts 1 or tiger start an
            // experiment on the worker, while the JSON commands compare lowercased text, so their
            // case does not matter.
            if (RootFolderTextBox.Text == "1" || RootFolderTextBox.Text == "tiger")
            {
                // Each experimental DoWork handler removes itself when it runs, so later jobs of
                // the shared worker do not run it again.
                if (workerThread.IsBusy)
                {
                    M.SendMessage("Garterel is already running. ");
                    return;
                }
                // The two texts exclude each other, so exactly one experiment handler is attached.
                if (RootFolderTextBox.Text == "1")
                {
                    workerThread.DoWork += WorkThreadExperimental_experiment1;
                }
                if (RootFolderTextBox.Text == "tiger")
                {
                    workerThread.DoWork += WorkThreadExperimental_experiment2;
                }

                // This path neither disables the configuration controls nor attaches progress or
                // completion handlers.
                workerThread.WorkerReportsProgress = true;
                workerThread.WorkerSupportsCancellation = true;
                workerThread.RunWorkerAsync();
            }

            if (RootFolderTextBox.Text.ToLower() == "write json")
            {
                Config.WriteJsonConfigToDeskTop();
            }
            // "read json" reads back the file that "write json" writes.
            if (RootFolderTextBox.Text.ToLower() == "read json")
            {
                // File.ReadAllText throws if jsonConfig.json is not on the desktop.
                Config.DeserializeConfig(System.IO.File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "jsonConfig.json")));
            }
            if (RootFolderTextBox.Text.ToLower() == "write rubric items")
            {
                RubricItemJoinFile.WriteJsonConfigToDeskTop();
            }

            

        }

        private void WorkThreadExperimental_experiment2(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; the handler is detached before the experiment starts.
            workerThread.DoWork -= WorkThreadExperimental_experiment2;
            SandBoxTesting sandBoxTesting = new SandBoxTesting();
            sandBoxTesting.Getconfigurations();
        }

        private void WorkThreadExperimental_experiment1(object sender, DoWorkEventArgs e)
        {
            // Same pattern as the other experiment: detach first, then run the experiment on the
            // worker thread.
            workerThread.DoWork -= WorkThreadExperimental_experiment1;
            SandBoxTesting sandBoxTesting = new SandBoxTesting();
            sandBoxTesting.PreformBooleanDiffExperimental();
        }

        private void google_test_click(object sender, RoutedEventArgs e)
        {
            // Uploads one file from a fixed local path through GarterelDotComAPIAccess.
            var s = GoogleAuthentication.GarterelDotComAPIAccess.UploadFileToGarterelDotCom(@"C:\Users\user\AppData\Roaming\SWGrader\names.dat");
        }
    }
}
