/*
 * The main window of a batch tool that opens SOLIDWORKS files found under a root folder, stores
 * their data per student in a database under the selected assignment, and exports the results to
 * one Excel workbook. Work runs on BackgroundWorker instances. One reads license information at
 * start-up and, when it finishes, closes the splash screen, starts an update check and may start
 * collection. The collection worker walks files or folders according to the configured assignment
 * type, and its completion starts the export worker, which writes raw data, grades and a
 * plagiarism sheet. Worker threads post text through two delegates run with Invoke, and shared
 * settings live in static Configuration and DbHelperEF members.
 */
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using SolidWorks.Interop.sldworks;
using SolidWorksBatchGUI.SqliteEF;
using File = System.IO.File;
using System.IO.Compression;
using SolidWorksBatchGUI.Forms;
using SolidWorksBatchGUI;

namespace SolidWorksBatchGUI
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Appends a line to the status box. It is assigned in Form1_Load, so it is null while the
        /// constructor runs, which is why the constructor writes to richTextBox1 directly.
        /// </summary>
        public updateStatusDelegate updateStatusD;
        /// <summary>
        /// Replaces the status-bar text with the ETA line during collection; an empty string clears
        /// it. Also assigned in Form1_Load.
        /// </summary>
        public updateETA etaStatusD;
        /// <summary>
        /// Static reference to this form, set once in Form1_Load.
        /// </summary>
        static public MainForm formMain;
        public ConfigureForm configForm;
        RegistrationForm regForm;
        ContactForm contactForm;
        /// <summary>
        /// Set to true when the user exits from the menu or when the form starts closing.
        /// </summary>
        static public bool isExiting = false;
        /// <summary>
        /// Set by the command line's auto-run flag (args[2] = 1).
        /// </summary>
        private bool autoRun = false;
        /// <summary>
        /// Instance helper for data-collection, student and assignment records; many other database
        /// calls in this class go through static DbHelperEF members instead.
        /// </summary>
        internal DbHelperEF dataBaseHelper;
        public FileComparison compare;
        /// <summary>
        /// Shown before the controls are built and closed only when license processing completes in
        /// backgroundWorker2_RunWorkerCompleted.
        /// </summary>
        SolidWorksBatchGUI.Forms.SplashScreen splash;

        /// <summary>
        /// Separates lines with "\n", whereas UpdateStatusRichTextBox uses Environment.NewLine.
        /// Each append replaces the whole Text, which raises richTextBox1_TextChanged and scrolls
        /// to the end.
        /// </summary>
        private void UpdateStatusMethod(string update)
        {
            this.richTextBox1.Text = this.richTextBox1.Text + "\n" + update;
        }

        private void UpdateETAStatusMethd(string updateText)
        {
            this.toolStripStatusLabel1.Text = updateText;
        }

        /// <summary>
        /// The order matters: the splash appears first, InitializeComponent creates the controls,
        /// data folders exist before the database is prepared, and at least one assignment is
        /// guaranteed before the combo box is bound. Setting textBox1 to the desktop raises
        /// textBox1_TextChanged, which stores it as Configuration.rootPath; Form1_Load may later
        /// replace it with the last collection's folder.
        /// </summary>
        public MainForm()
        {
            splash = new Forms.SplashScreen();
            splash.Show();

            InitializeComponent();
            SetTitleAndIcon();
            Configuration config = new Configuration();
            Configuration.CreateDataFolderAndPathes();
            configForm = new ConfigureForm();
            contactForm = new ContactForm();
            regForm = new RegistrationForm();
            textBox1.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            dataBaseHelper = new DbHelperEF();
            // The setup report goes straight into the status box because updateStatusD is not
            // assigned yet.
            string dbSetupOutput = dataBaseHelper.PrepareDBforUse();
            this.richTextBox1.Text += dbSetupOutput;
            // Guarantees the combo box below never binds to an empty table.
            this.dataBaseHelper.AddOneAssignmentIfNonExist();
            // Binding the table selects its first row. Assignment 1 is then made active, and ID 1
            // is the default assignment that button2_Click and button3_Click refuse to rename or
            // delete.
            this.comboBox1.DataSource = this.dataBaseHelper.GetListOfAssignmentsAsDataTable();
            this.comboBox1.DisplayMember = "Name";
            this.dataBaseHelper.SelectActiveAssignment(1);

            this.toolStripStatusLabel1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// Finishes start-up after the handle exists: assigns the delegates, restores the last root
        /// folder, starts license processing and reads the command line. args[0] is the program
        /// path, so args[1] is an optional saved configuration file and args[2] an optional
        /// auto-run flag.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {

            backgroundWorker1.WorkerSupportsCancellation = true;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.backgroundWorker1.WorkerReportsProgress = true;

            formMain = this;
            // The delegates must be set before any Invoke below. Invoke called on the UI thread
            // runs the delegate synchronously.
            this.updateStatusD = this.UpdateStatusMethod;
            this.viewDataToolStripMenuItem.Visible = false;
            this.etaStatusD = this.UpdateETAStatusMethd;
            SetRootFolderToLastDataCollectionFolder();
            Configuration.SetUserNameIdentifiersToLastDataCollection();


            // License processing runs off the UI thread; its completion handler closes the splash
            // and handles auto-run.
            this.backgroundWorker2.RunWorkerAsync();
            string[] args = Environment.GetCommandLineArgs();

            foreach (string arg in args) { Console.WriteLine(arg); }

            if (args.Count() > 1)
            {
                // Surrounding spaces and double quotes are stripped, so a quoted path containing
                // spaces still loads.
                string configFilePath = args[1].Trim().Trim('"');
                string output = ConfigurationSaveable.LoadConfiguration(configFilePath);

                Invoke(updateStatusD, output);
            }

            if (args.Count() > 2)
            {
                // Stays -1 when the argument is not an integer, for example "yes", so auto-run
                // stays off; only the value 1 turns it on.
                int autoRunValue = -1;
                try
                {
                    autoRunValue = Convert.ToInt32(args[2]);
                }
                catch (Exception ex)
                {
                    Invoke(updateStatusD, "Error reading 2nd command line arg " + ex.Message);
                }

                Invoke(updateStatusD, @"Auto Run value = " + autoRunValue);

                // Start refuses to run while backgroundWorker2 reads the license, so collection
                // starts when that worker completes.
                autoRun = autoRunValue == 1;


            }
        }

        /// <summary>
        /// Takes the first entry returned by GetRecentDataCollection. If its folder no longer
        /// exists the desktop is used; with a null list or no entry, textBox1 keeps its value.
        /// Setting the text raises textBox1_TextChanged, which updates Configuration.rootPath.
        /// </summary>
        private void SetRootFolderToLastDataCollectionFolder()
        {
            List<DataCollection> dc = DbHelperEF.GetRecentDataCollection();
            if (dc != null)
            {
                DataCollection lastDataCollection = dc.FirstOrDefault();
                if (lastDataCollection != null)
                {
                    string rootPath = lastDataCollection.RootPath;
                    if (System.IO.Directory.Exists(rootPath))
                    {
                        this.textBox1.Text = rootPath;
                    }
                    else
                    {
                        this.textBox1.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }
                }
            }
        }

        //Collects data from Solidworks files
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // An expired license ends the run before SOLIDWORKS starts. RunWorkerCompleted still
            // fires and starts the export worker.
            if (Configuration.GWLicense.IsExpired())
            {
                Invoke(updateStatusD, "----------------------------------------");
                Invoke(updateStatusD, "           License Expired");
                Invoke(updateStatusD, "----------------------------------------");
                Invoke(updateStatusD, "License Expired. Enter a registration code to continue.");
                Invoke(updateStatusD, ("License Expired." + Configuration.GWLicense.GetLicenseEndDateAsStringWithCurrentCulture()));
                Invoke(updateStatusD, "Having trouble? Or need temporary access? Contact Brightforge Labs on our website.");
                return;
            }

            // Reports 1 percent so the bar moves while SOLIDWORKS is starting.
            backgroundWorker1.ReportProgress(1);
            SWGrader grader = null;
            // One grader instance serves every file in this run and is closed in the finally
            // block.
            grader = new SWGrader(this);
            Invoke(updateStatusD, "SW Started");

            //////perform analysis of configuration

            Configuration.preAnalysisStage = true;
            Invoke(updateStatusD, "Analyzing configuration and/or rubric item(s)");
            // Configuration.preAnalysisStage is raised only around this call, so the rubric item
            // files are analysed before any submission is opened.
            PrepareForComparison(grader);
            Configuration.preAnalysisStage = false;

            // Every student and file record written in this run is tied to this new
            // data-collection ID.
            int dataCollectionID = dataBaseHelper.InsertDataCollection();

            // Shared start time for the ETA line and the speed metrics logged at the end.
            DateTime startTime = DateTime.Now;

            try
            {

                // Two layouts: swFile and specificFilesGiven treat each file as its own
                // submission, while zippedfolders and folders treat each entry of the root as one
                // student. Any other type collects nothing but still computes the metrics.
                if (Configuration.selectedAssignmentType == assignmentTypes_e.swFile ||
                    Configuration.selectedAssignmentType == assignmentTypes_e.specificFilesGiven)
                {
                    List<String> flist = null;

                    if (Configuration.selectedAssignmentType == assignmentTypes_e.swFile)
                    {
                        // Only files directly in the root are taken, not those in subfolders.
                        flist = SWFile.GetSWFilesList(Configuration.rootPath, SearchOption.TopDirectoryOnly);
                    }
                    else if (Configuration.selectedAssignmentType == assignmentTypes_e.specificFilesGiven)
                    {
                        flist = this.configForm.GetListOfFiles(this.configForm.GetListOfIndFilesForGrading());
                    }

                    int flistCount = flist.Count();
                    int iterator = 1;
                    foreach (string filepath in flist)
                    {
                        try
                        {
                            string owner = string.Empty;
                            int fileNumForFolder = 1;
                            // No user name is passed here, so the owner comes from the file itself
                            // through swf.userName. The number is always 1 because each file
                            // stands alone.
                            SWFile swf = new SWFile(filepath, grader, null, fileNumForFolder);

                            // A file flagged doNotAddToDB creates no student record; owner then
                            // stays empty and an empty status line is written.
                            if (swf != null && swf.doNotAddToDB == false)
                            {
                                owner = swf.userName;
                                // A student record is added per file, so two files from the same
                                // user lead to two AddStudent calls in this collection.
                                int studentDBref = dataBaseHelper.AddStudent(dataCollectionID, owner);
                                dataBaseHelper.AddStudentFileAndFeatures(swf, studentDBref, dataCollectionID);
                            }

                            Invoke(updateStatusD, owner);
                            grader.CloseAllSWDocs();

                            Invoke(etaStatusD, CalculateEta(iterator, flistCount, startTime));
                            // Dividing by count + 1 keeps the bar below 100 during the loop: with
                            // 3 files the values are 25, 50 and 75. The completion handler sets
                            // 100.
                            int progress = (int)(((double)iterator / (double)(flistCount + 1)) * 100);
                            backgroundWorker1.ReportProgress(progress);
                            iterator++;

                            // Cancellation is checked only after a file finishes, so Stop takes
                            // effect between files. SOLIDWORKS is closed and e.Cancel set, and the
                            // finally block still runs.
                            if (backgroundWorker1.CancellationPending == true)
                            {
                                SWGrader.CloseSW();
                                e.Cancel = true;
                                return;
                            }


                        }
                        catch (Exception ex)
                        {
                            Invoke(updateStatusD, "Error encountered for file: " + filepath);
                            Invoke(updateStatusD, ex.Message);
                            Invoke(updateStatusD, "The file will be not be graded");
                            // The database context is refreshed after a failure, and the loop goes
                            // on with the next file.
                            DbHelperEF.RefreshDBContext();
                            Console.WriteLine("Error in in file " + ex.ToString()); //JUST writes to debug console, NOT end user

                        }
                    }
                }
                else if (Configuration.selectedAssignmentType == assignmentTypes_e.zippedfolders ||
                         Configuration.selectedAssignmentType == assignmentTypes_e.folders)
                {
                    string[] dirlist;

                    if (Configuration.selectedAssignmentType == assignmentTypes_e.zippedfolders)
                    {
                        // Zipped mode takes the .zip files directly in the root; folder mode takes
                        // the root's direct subfolders. Each entry is one student.
                        dirlist = System.IO.Directory.GetFiles(Configuration.rootPath, "*.zip");
                    }
                    else
                    {
                        dirlist = System.IO.Directory.GetDirectories(Configuration.rootPath);
                    }

                    int dirlistCount = dirlist.Count();
                    int iterator = 1;
                    foreach (string fdirectory in dirlist)
                    {
                        try
                        {

                            Assignment A1 = new Assignment();
                            A1.folderPath = fdirectory;
                            // The user name is derived from the entry's path, and the student
                            // record is added before any of its files are read.
                            A1.userName = Assignment.extractUserName(A1.folderPath);
                            int studentDBref = dataBaseHelper.AddStudent(dataCollectionID, A1.userName);

                            if (Configuration.selectedAssignmentType == assignmentTypes_e.zippedfolders) //files are zipped folders
                            {
                                A1.isZippedFolder = true;

                                try
                                {
                                    // Extracts to GetUnzippedName. An IOException, such as a file
                                    // already existing in the target, is ignored and the files
                                    // already there are used. Any other error logs a message and
                                    // skips this student, although the student record was already
                                    // added.
                                    ZipFile.ExtractToDirectory(A1.folderPath, A1.GetUnzippedName());
                                }
                                catch (IOException) //occurs if the zip has already been unzipped
                                {
                                    //continue the loop
                                }
                                catch (Exception unzipEx)
                                {
                                    //Means is not a zipped folder
                                    string msg = "Error unzipping folder for: " + A1.userName + " " + unzipEx.ToString();
                                    Invoke(updateStatusD, msg);
                                    continue;   //skip this file
                                }

                            }

                            // Searches every subfolder of that path for SOLIDWORKS files.
                            List<string> flist = SWFile.GetSWFilesList(A1.GetUnzippedName(), SearchOption.AllDirectories);
                            // Commas become underscores in the logged name only; the stored name
                            // is unchanged.
                            string status = A1.userName.Replace(',', '_') + " submitted " + flist.Count() + " SW file(s)";
                            Console.WriteLine(status);
                            Invoke(updateStatusD, status);

                            int fileNumForFolder = 1;
                            foreach (string filepath in flist)
                            {
                                try
                                {
                                    // Passes the folder's user name and a running number. The
                                    // number advances only when a file is stored, so stored files
                                    // are numbered 1, 2, 3 without gaps.
                                    SWFile swf = new SWFile(filepath, grader, A1.userName, fileNumForFolder);
                                    if (swf != null && swf.doNotAddToDB == false)
                                    {
                                        dataBaseHelper.AddStudentFileAndFeatures(swf, studentDBref, dataCollectionID);
                                        fileNumForFolder++;
                                    }

                                    // With KeepSingleUsersFilesOpen false, documents close after
                                    // each file. When true they stay open until the student's last
                                    // file and are closed after the loop.
                                    if (Configuration.KeepSingleUsersFilesOpen == false)
                                    {
                                        grader.CloseAllSWDocs();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Invoke(updateStatusD, "Error encountered for file: " + filepath);
                                    Invoke(updateStatusD, ex.Message);
                                    Invoke(updateStatusD, "The file will be not be graded");
                                    // A failing file is skipped and the next file of the same
                                    // student is still read.
                                    DbHelperEF.RefreshDBContext();
                                    Console.WriteLine("Error in in file " + ex.ToString()); //JUST writes to debug console, NOT end user
                                }
                            }

                            if (Configuration.KeepSingleUsersFilesOpen == true)
                            {
                                grader.CloseAllSWDocs();
                            }

                            Invoke(etaStatusD, CalculateEta(iterator, dirlistCount, startTime));
                            // The same count + 1 scaling as in file mode, per folder: 4 folders
                            // give 20, 40, 60 and 80.
                            int progress = (int)(iterator / (dirlistCount + 1.0) * 100);
                            backgroundWorker1.ReportProgress(progress);
                            iterator++;


                            // Checked once per student, after all of that student's files are
                            // done.
                            if (backgroundWorker1.CancellationPending == true)
                            {
                                SWGrader.CloseSW();
                                e.Cancel = true;
                                return;
                            }


                        }
                        catch (Exception ex)
                        {
                            Invoke(updateStatusD, "Error encountered for folder: " + fdirectory);
                            Invoke(updateStatusD, ex.Message);
                            Invoke(updateStatusD, "The folder will be not be graded");
                            // A folder-level failure drops the rest of that student's files and
                            // moves on to the next entry.
                            DbHelperEF.RefreshDBContext();
                            Console.WriteLine("Error in in folder " + ex.ToString()); //JUST writes to debug console, NOT end user

                        }

                    }
                }


                // Computed from the elapsed time and this collection's ID and logged as "key:
                // value" lines. A cancellation returns earlier and skips them.
                DateTime dataCollectionEndTime = DateTime.Now;
                TimeSpan dataCollectionLength = dataCollectionEndTime - startTime;
                Dictionary<string, string> metrics1 = DbHelperEF.CalculateDataCollectionSpeedMetrics(dataCollectionLength, dataCollectionID);

                Invoke(updateStatusD, " ");
                Invoke(updateStatusD, "Data collection metric");
                foreach (KeyValuePair<string, string> kvp in metrics1)
                {

                    Invoke(updateStatusD, kvp.Key + @": " + kvp.Value);
                }
                Invoke(updateStatusD, " ");


            }
            catch (Exception ex)
            {
                // Any error outside the per-item handlers ends collection here. It is logged, not
                // rethrown, so the completion handler sees no Error and reports the run as
                // finished.
                Invoke(updateStatusD, "A major unrecoverable error  occured during data collection:");
                Invoke(updateStatusD, "Check integrity of files and folders.");
                Invoke(updateStatusD, "Contact support with error messages and as much as information as possible.");
                Invoke(updateStatusD, ex.ToString());
                DbHelperEF.RefreshDBContext();
            }
            finally
            {
                // Runs after success, error or cancellation: closes open documents and SOLIDWORKS,
                // then forces a garbage collection.
                grader.CloseAllSWDocs();
                SWGrader.CloseSW();

                GC.Collect();

            }

        }

        /// <summary>
        /// Builds one workbook in stages and reports progress 1, 15, 75, 95 and 100. Each stage
        /// catches and logs its own errors, so a failure in one sheet does not stop the others. The
        /// final SaveAs is outside any try, so a save failure reaches
        /// ReExportSavedDataWorker_RunWorkerCompleted as e.Error.
        /// </summary>
        private void ReExportSavedDataWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ///REPORT 1 means ready to start exporting data.

            Configuration.UpdateOutputFileNames();
            // Output file names were refreshed just before, so the paths read below are current.
            Invoke(updateStatusD,
                "Output files are in the root folder. " +
                Configuration.rootPath);

            this.ReExportSavedDataWorker.ReportProgress(1);

            string rawdatafilename = Path.GetFileName(Configuration.outFile);

            Invoke(updateStatusD, "Gathering file information");

            XLWorkbook workbook = new XLWorkbook();
            // Filled by GenerateOUTPUTdotCSVfile in the next step.
            var rawDataWorkSheet = workbook.Worksheets.Add("RawData");


            try
            {
                GraderProcessor gp = new GraderProcessor();
                string outputLog = gp.GenerateOUTPUTdotCSVfile(rawDataWorkSheet);
                Invoke(updateStatusD, outputLog);
            }
            catch (Exception ex)
            {
                Invoke(updateStatusD, "An error occured while exporting the output.csv file");
                Invoke(updateStatusD, ex.ToString());
            }

            GC.Collect();

            this.ReExportSavedDataWorker.ReportProgress(15);

            // Assignment information is written and the context refreshed before grades are
            // calculated from the database.
            this.dataBaseHelper.UpdateAssignmentInformation();
            DbHelperEF.RefreshDBContext();

            // Grades are calculated only when the rubric-item and file join has rows. With no
            // rubric items, the workbook gets no grade output from this step.
            if (DbHelperEF.GetListOfRubricItemJoinFile().Count() > 0)
            {
                string GradesFileName1 = Path.GetFileName(Configuration.GradesOutputFile1);
                string commbinedResultsFileName2 = Path.GetFileName(Configuration.GradesOutputFileCombined2);

                Invoke(updateStatusD, "Calculating file grades.");
                try
                {
                    GraderProcessor gp = new GraderProcessor();
                    // The grade calculation writes into the same workbook that holds the RawData
                    // sheet.
                    gp.AssignExcelWorkbook(workbook);
                    string outputLog = gp.CalculateAndExportGrades();
                    Invoke(updateStatusD, outputLog);
                }
                catch (Exception ex)
                {
                    Invoke(updateStatusD, "An error occured while exporting the grades.csv file");
                    Invoke(updateStatusD, ex.ToString());
                }
            }

            GC.Collect();

            DbHelperEF.RefreshDBContext();

            this.ReExportSavedDataWorker.ReportProgress(75);

            string CheatAnalysisFileName = Path.GetFileName(Configuration.CheatingAnaysisOutFile);

            Invoke(updateStatusD, "Checking for plagiarism.");
            try
            {
                int AssignmentID = DbHelperEF.CurrentAssignmentID;
                // The sheet is added before the analysis runs, so it stays in the workbook even if
                // the analysis throws.
                IXLWorksheet plagiarismWorksheet = workbook.Worksheets.Add("Plagiarism Analysis");
                CheckForCheating cheating = new CheckForCheating();
                string outputLog = cheating.AnalyzeFilesForCheating(plagiarismWorksheet);
                Invoke(updateStatusD, outputLog);
            }
            catch (Exception ex)
            {
                Invoke(updateStatusD, "An error occured while exporting the analysis.csv file");
                Invoke(updateStatusD, ex.ToString());
            }

            GC.Collect();

            DbHelperEF.RefreshDBContext();

            this.ReExportSavedDataWorker.ReportProgress(95);

            Invoke(updateStatusD, "Finishing up the data analysis.");

            try
            {
                // A failure here goes only to the debug console.
                Configuration.WriteOutFileNamesToAppDataFile();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }



            // When enabled, opens the Word template from the NonCodeFiles folder beside the
            // executable with its default handler. A missing template or failed start is only
            // written to the console. This happens before the workbook is saved.
            if (Configuration.autoLanuchMailMerge == true)
            {

                try
                {
                    string executingAssemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    string folderOfTemplate = System.IO.Path.GetDirectoryName(executingAssemblyLocation);

                    string fullpathtoMSWordTemplate = Path.Combine(folderOfTemplate, "NonCodeFiles", "GarterelTemplate.dotm");
                    Console.WriteLine(fullpathtoMSWordTemplate);
                    if (File.Exists(fullpathtoMSWordTemplate))
                        System.Diagnostics.Process.Start(fullpathtoMSWordTemplate);
                    else
                    {
                        Console.WriteLine("MS Word template does not exist");
                    }


                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
                    
            }

            // Writes every sheet at once to Configuration.combinedOutputFiles; exceptions here are
            // not caught.
            workbook.SaveAs(Configuration.combinedOutputFiles);

            // Export information is recorded only after the save succeeded.
            DbHelperEF.UpdateAssignmentExportInformation();

            Invoke(updateStatusD, "Output file is:");
            Invoke(updateStatusD, " ");

            Invoke(updateStatusD, Configuration.combinedOutputFiles);
            // Writes the full path with a file:\\\ prefix as a link form of the path; clicking a
            // detected link in the box runs richTextBox1_LinkClicked.
            Invoke(updateStatusD, "file:\\\\\\" + Path.GetFullPath(Configuration.combinedOutputFiles));
            Invoke(updateStatusD, " ");
            this.ReExportSavedDataWorker.ReportProgress(100);
            GC.Collect();
        }

        /// <summary>
        /// An error takes precedence over cancellation when building the summary line.
        /// </summary>
        private void ReExportSavedDataWorker_RunWorkerCompleted(object sender,RunWorkerCompletedEventArgs e)
        {
            System.Text.StringBuilder summaryinfo = new System.Text.StringBuilder();
            if (e.Error != null)
            {
                summaryinfo.Append("-------- \n");
                summaryinfo.Append("Error while exporting results \n");
                summaryinfo.Append("--------\n");
                summaryinfo.Append("Details:\n");
                summaryinfo.Append(e.Error.Message);
            }
            else if (e.Cancelled)
            {
                summaryinfo.Append("Export results task: canceled \n");
            }
            else
            {
                summaryinfo.Append("Finshed \n");
            }

            Invoke(updateStatusD, summaryinfo.ToString());
        }

        /// <summary>
        /// Multiplies the average minutes per finished entry by the entries left. Example: after 2
        /// minutes with 4 of 10 done, that is 0.5 minutes per entry, 6 left, 3 minutes, so the text
        /// shows 00:03:00 plus the short end time. Callers start at 1, so the division has no zero;
        /// any exception gives a fixed error text.
        /// </summary>
        private static string CalculateEta(int currentEntryNumber, int maxNumEntries, DateTime startTime)
        {
            string eta;
            try
            {
                DateTime currentTime = DateTime.Now;
                TimeSpan passedTime = currentTime - startTime;
                double minPerEntry = (passedTime.TotalMinutes) / (1.0f * currentEntryNumber);
                int numberOfEntriesLeft = (maxNumEntries - currentEntryNumber);
                double minutesRemain = minPerEntry * numberOfEntriesLeft;
                DateTime endTime = currentTime.AddMinutes(minutesRemain);
                // Equal to minutesRemain as a span, formatted as hours, minutes and seconds.
                TimeSpan TimeLeft = endTime - currentTime;


                eta = "Estimated time remaining: " + TimeLeft.ToString(@"hh\:mm\:ss") + " Ending Time: " + endTime.ToString("t");
            }
            catch
            {
                eta = "error calculating ETA";
            }

            return eta;

        }


        /// <summary>
        /// The static list is cleared first, so comparisons from an earlier run are not analysed
        /// again. One comparison per rubric item in the database is built; each reference file is
        /// analysed with the shared grader, and only when that produced no errors are the
        /// pre-analysis results stored. Empty messages are not logged.
        /// </summary>
        private void PrepareForComparison(SWGrader grader)
        {
            FileComparison.listOfFilesToCompare.Clear();
            FileComparison.MakeListOfFileComparisonsBasedOnDBRubricItems(grader);

            //FileComparison:setupDataCollection based on the feature databse items that exist.
            foreach (FileComparison fc in FileComparison.listOfFilesToCompare)
            {
                Invoke(updateStatusD, "Gathering rubric item data for " + fc.GetFileName());
                string errmessage = fc.AnalyzeRubricItemStlFile(grader);
                if (errmessage != "")
                {
                    Invoke(updateStatusD, errmessage);
                }

                if (!fc.errorsWhileGeneratingComparisonData)
                {
                    errmessage = fc.UpdateDBwithPreAnalysisInfo();
                    if (errmessage != "")
                    {
                        Invoke(updateStatusD, errmessage);
                    }
                }
            }
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Receives values from 1 to 99 from the collection worker.
            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// The export starts whatever the outcome, including cancellation or an expired license, so
        /// the saved data for the assignment is re-exported after every collection run. The bar is
        /// then forced to 100 and the ETA cleared.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender,RunWorkerCompletedEventArgs e)
        {
            this.ReExportSavedDataWorker.RunWorkerAsync();

            if (e.Error != null)
            {
                richTextBox1.Text = richTextBox1.Text + System.Environment.NewLine +
                    "An error occurred: " + e.Error.Message;
            }
            else if (e.Cancelled)
            {
                richTextBox1.Text = richTextBox1.Text + System.Environment.NewLine +
                    "Job cancelled.";
            }
            else
            {
                Invoke(updateStatusD, "Data Collection Finished");
            }
            progressBar1.Value = 100;
            Invoke(etaStatusD, "");


        }



        /// <summary>
        /// Refused while collecting or processing the license. A chosen folder is written to
        /// textBox1, whose TextChanged handler checks it and stores Configuration.rootPath.
        /// </summary>
        private void selectRootDirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (backgroundWorker1.IsBusy || backgroundWorker2.IsBusy)
            {
                Invoke(updateStatusD, @"Cannnot make configuration changes while Garterel gathers or analyzes data.");
                return;
            }

            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                textBox1.Text = folderBrowserDialog1.SelectedPath;
            }
            else
            {
                // After a cancelled dialog it is shown once more, and a folder picked there is
                // taken.
                UpdateStatusRichTextBox("not valid path");
                if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    textBox1.Text = folderBrowserDialog1.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Also refusing while backgroundWorker2 is busy means neither the menu nor auto-run can
        /// start collection before license processing ends; auto-run is therefore started from
        /// backgroundWorker2_RunWorkerCompleted.
        /// </summary>
        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // A second run is refused while collection, an export or license processing is active.
            if (this.backgroundWorker1.IsBusy || this.backgroundWorker2.IsBusy || this.ReExportSavedDataWorker.IsBusy)
            {
                Invoke(updateStatusD, "Garterel is already running. ");
                return;
            }

            backgroundWorker1.RunWorkerAsync();
            richTextBox1.Text = richTextBox1.Text + System.Environment.NewLine + "Starting SW \nPreparing to Analyze files.";
        }

        /// <summary>
        /// Only requests cancellation; the worker checks between files or folders, so the current
        /// one finishes first. When no collection runs, only the messages appear.
        /// </summary>
        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Invoke(updateStatusD, "");
            Invoke(updateStatusD, @"Stop data collection requested by user.");
            Invoke(updateStatusD, @"Termination code acknowledged -> Preparing to stop. ");
            Invoke(updateStatusD, "");

            backgroundWorker1.CancelAsync();
        }

        /// <summary>
        /// Application.Exit closes the form, which also runs Form1_FormClosing.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            isExiting = true;
            Application.Exit();

        }

        /// <summary>
        /// Runs on every change, each keystroke included. An existing directory becomes
        /// Configuration.rootPath, otherwise the folder dialog opens. While workers are busy the
        /// change is only logged, but the box keeps the typed text.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (this.backgroundWorker1.IsBusy || this.backgroundWorker2.IsBusy)
            {
                Invoke(updateStatusD, "Cannnot make configuration changes while Garterel gathers or analyzes data.");
                return;
            }
            if (System.IO.Directory.Exists(textBox1.Text))
            {
                Configuration.rootPath = textBox1.Text;
            }
            else
            {
                UpdateStatusRichTextBox("not a valid path. Pick a valid path");
                selectRootDirToolStripMenuItem_Click(null, null);
            }
        }

        /// <summary>
        /// Moves the caret to the end and scrolls so the newest line stays visible; this runs after
        /// every append because appends replace Text.
        /// </summary>
        private void richTextBox1_TextChanged(object sender, EventArgs e)
        {
            richTextBox1.Select(richTextBox1.Text.Length, 0);
            richTextBox1.ScrollToCaret();
        }

        private void SetTitleAndIcon()
        {
            this.Icon = Properties.Resources.favicon;
        }

        private void contactToolStripMenuItem_Click(object sender, EventArgs e)
        {
            contactForm.ShowDialog();
        }

        /// <summary>
        /// Requests cancellation without waiting for the worker, then closes SOLIDWORKS and the
        /// database connection.
        /// </summary>
        private void Form1_FormClosing(object sender,FormClosingEventArgs e)
        {
            isExiting = true;
            backgroundWorker1.CancelAsync();
            SWGrader.CloseSW();
            DbHelperEF.CloseDatabaseConnection();
        }

        //allows other functions to update the status box
        public void UpdateStatusRichTextBox(string status)
        {
            // Touches the control directly, with no Invoke, so it is only to be called on the UI
            // thread.
            if (richTextBox1 != null)
            {
                richTextBox1.Text = richTextBox1.Text + System.Environment.NewLine + status;
            }
        }

        private void userManualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A failure to open the page is caught and reported in the status box.
                System.Diagnostics.Process.Start("https://brightforge.example/index.php/usermanual/view");
            }
            catch (Exception)
            {
                Invoke(updateStatusD, "Could not find local user manual. Please go online to find manual.");

            }

        }

        private void websiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.brightforge.example");
        }


        private void viewDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Compares the whole status-box text with fixed strings. One match reveals View Data,
        /// Advanced and a group on the configure form; another turns on debug mode and shows View
        /// Data; a third only logs a line. Any other content does nothing.
        /// </summary>
        private void richTextBox1_DoubleClick(object sender, EventArgs e)
        {
            if (richTextBox1.Text.Equals(@"tiger22testing1245987632547895"))
            {
                this.viewDataToolStripMenuItem.Visible = true;
                this.advancedToolStripMenuItem.Visible = true;
                configForm.groupBox7.Visible = true;
            }

            if (richTextBox1.Text.Equals(@"tiger1"))
            {
                Configuration.debugMode = true;
                this.viewDataToolStripMenuItem.Visible = Configuration.debugMode;
                Invoke(updateStatusD, "Debug mode activated");
            }
            if (richTextBox1.Text.Equals(@"turtle"))
            {
                Invoke(updateStatusD, "testbox activated");
            }

        }

        private void backgroundWorker2_DoWork(object sender,DoWorkEventArgs e)
        {
            // Runs on a worker thread; the registration form reads the result in the completion
            // handler.
            Configuration.GWLicense.ProcessLicenseInformationOnStartUp();
        }

        /// <summary>
        /// Completion order: the registration form is refreshed (license errors are listed if that
        /// throws), version and start-up help are printed, the splash is closed, the update check
        /// starts, then auto-run.
        /// </summary>
        private void backgroundWorker2_RunWorkerCompleted(object sender,RunWorkerCompletedEventArgs e)
        {
            try
            {
                regForm.UpdateRegistrationFormBasedOnNewLicenseInformation();
            }
            catch (Exception)
            {
                Invoke(updateStatusD, "Errors while Attempting to read license file.");
                List<string> errorList = Configuration.GWLicense.GetListOfErrorMessages();
                string output = string.Join(",", errorList);
                Invoke(updateStatusD, output);
            }


            // The build number is divided by 100 for display, so 215 shows as 2.15.
            Invoke(updateStatusD,"Garterel version " + Convert.ToDecimal(Configuration.buildNumber)/new decimal(100.0));
            Invoke(updateStatusD, "Works with SOLIDWORKS " + Configuration.SW_version_target);
            Invoke(updateStatusD, "");
            Invoke(updateStatusD, "To get started, select the Root Folder in the menu 'File->Select Root Dir'");
            Invoke(updateStatusD, "");
            Invoke(updateStatusD, "The Root Folder is the folder containing the SOLIDWORKS files to analyze.");
            Invoke(updateStatusD, "");
            Invoke(updateStatusD, "Change the default options by clicking 'Configure'");
            Invoke(updateStatusD, "");
            Invoke(updateStatusD, "Add one or more rubric items to configure how file(s) are graded.");
            Invoke(updateStatusD, "");
            Invoke(updateStatusD, "Start the Analysis by clicking 'Analysis->Start'");
            Invoke(updateStatusD, "");


            Invoke(updateStatusD, "Results are output to an excel file in the root folder:");

            splash.Close();

            // The update check posts the server's reply to the status box through Invoke.
            backgroundWorker3.RunWorkerAsync();

            if (autoRun)
            {
                this.startToolStripMenuItem_Click(null, null);
            }
        }

        private void toolStripMenuItem1_Click(object sender,EventArgs e)
        {
            regForm.ShowDialog();
        }

        
        /// <summary>
        /// The dialog is refreshed from the current settings before it opens, so it reflects a
        /// loaded configuration or a newly selected assignment.
        /// </summary>
        private void configureToolStripMenuItem1_Click(object sender,EventArgs e)
        {
            if (backgroundWorker1.IsBusy || backgroundWorker2.IsBusy)
            {
                Invoke(updateStatusD, @"Cannnot make configuration changes while Garterel gathers or analyzes data.");
                return;
            }
            configForm.UpdateGUIwithCurrentSettings();
            configForm.ShowDialog();
        }

        private void backgroundWorker3_DoWork(object sender,DoWorkEventArgs e)
        {
            // Runs off the UI thread, so the reply is appended through Invoke.
            CheckForUpdates up = new CheckForUpdates();
            string output = up.QueryServerForUpdates();
            Invoke(updateStatusD,output);
        }

        /// <summary>
        /// Setting textBox1 runs textBox1_TextChanged, so the folder becomes the root path only if
        /// it exists; the configure form is refreshed afterwards.
        /// </summary>
        public void UpdateGUIwithCurrentSettings(string newdir)
        {
            this.textBox1.Text = newdir;
            configForm.UpdateGUIwithCurrentSettings();
            Invoke(updateStatusD, @"New Settings Applied.");

        }
    
        private void saveConfigurationToolStripMenuItem_Click(object sender,EventArgs e)
        {
            // Writes the current configuration to a .gworks file; a cancelled dialog only logs a
            // message.
            saveConfigurationFileDialog.AddExtension = true;
            saveConfigurationFileDialog.Filter = @"GWorks file|*.gworks";
            DialogResult result = saveConfigurationFileDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {

                ConfigurationSaveable cSaveable = new ConfigurationSaveable();
                string resultString = cSaveable.SaveConfiguration(saveConfigurationFileDialog.FileName);

                Invoke(updateStatusD, resultString);
            }
            else
            {
                Invoke(updateStatusD, @"Not a Valid Save Path");
            }
        }

        private void loadConfigurationToolStripMenuItem_Click(object sender,EventArgs e)
        {
            // Uses the same static LoadConfiguration call as the command-line path in Form1_Load.
            openConfigFileDialog.AddExtension = true;
            openConfigFileDialog.Filter = @"GWorks file|*.gworks";

            DialogResult result = openConfigFileDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {

                string resultString =  ConfigurationSaveable.LoadConfiguration(openConfigFileDialog.FileName);
                Invoke(updateStatusD, resultString);

            }
            else
            {
                Invoke(updateStatusD, "Not a Valid File Path");
            }
        }


        //New ASSignment Button Clicked
        private void button1_Click_2(object sender,EventArgs e)
        {
            //Attempt to add a new assignment
            if (backgroundWorker1.IsBusy || backgroundWorker2.IsBusy)
            {
                Invoke(updateStatusD, @"Cannnot make configuration changes while Garterel gathers or analyzes data.");
                return;
            }

            // The dialog's addOrRenamessignment flag decides whether textOfAssignment is used; a
            // false flag leaves the database and the list unchanged.
            SolidWorksBatchGUI.Forms.AddNewAssignment form = new SolidWorksBatchGUI.Forms.AddNewAssignment();
            form.SetFormParameters("New Assignment");
            form.ShowDialog();

            if (form.addOrRenamessignment == true)
            {
                string name = form.textOfAssignment;
                DbHelperEF.AddAssignmentWithName(name);

                this.comboBox1.DataSource = this.dataBaseHelper.GetListOfAssignmentsAsDataTable();
                this.comboBox1.DisplayMember = "Name";
                // Selects the last row, where the new assignment is expected. A cancelled dialog
                // leaves the selection as it was. The resulting SelectedIndexChanged saves the old
                // assignment and activates the selected one.
                this.comboBox1.SelectedIndex = this.comboBox1.Items.Count - 1;
            }
        }

        /// <summary>
        /// The default assignment, ID 1, cannot be deleted. After a confirmed deletion the list is
        /// rebound so the deleted assignment disappears from it.
        /// </summary>
        private void button3_Click(object sender,EventArgs e)
        {
            if (backgroundWorker1.IsBusy || backgroundWorker2.IsBusy)
            {
                Invoke(updateStatusD, @"Cannnot make configuration changes while Garterel gathers or analyzes data.");
                return;
            }

            if (DbHelperEF.CurrentAssignmentID == 1)
            {
                Invoke(updateStatusD, "\n" + @"Cannot delete the default assignment" + "\n");
                return;
            }

            string ErrorMessage = "Are you sure that you want to delete the selected assignment?";
            string Caption = "Data Deletion";
            MessageBoxButtons Button = MessageBoxButtons.YesNo;

            DialogResult result = System.Windows.Forms.MessageBox.Show(ErrorMessage,Caption,Button);

            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                DbHelperEF.DeleteAssignment();
                this.comboBox1.DataSource = this.dataBaseHelper.GetListOfAssignmentsAsDataTable();
                this.comboBox1.DisplayMember = "Name";
            }
        }

        //Handled Change of Assignment
        private void comboBox1_SelectedIndexChanged(object sender,EventArgs e)
        {
            //update database on OLD assignment that is being changed.
            if (this.IsHandleCreated)
            {
                // Saves the outgoing assignment's information before switching. This is skipped
                // while the form handle does not exist, as during the constructor's first binding.
                this.dataBaseHelper.UpdateAssignmentInformation();
            }

            DataRowView row = this.comboBox1.SelectedItem as DataRowView;
            // Reads the IdAssignment column of the selected row, makes it active and reloads the
            // configure form for it.
            int IdAssignment = Convert.ToInt32(row[@"IdAssignment"]);

            this.dataBaseHelper.SelectActiveAssignment(IdAssignment);
            this.configForm.UpdateFormForNewAssignment();
        }


        /// <summary>
        /// Blocks only while an export or a collection runs; license processing is not checked
        /// here.
        /// </summary>
        private void exportExistingSavedDataToolStripMenuItem_Click(object sender,EventArgs e)
        {
            //Prevent Starting an Analysis Job while a previous one exists
            if (this.ReExportSavedDataWorker.IsBusy || this.backgroundWorker1.IsBusy)
            {
                Invoke(updateStatusD, @"Finish previous Analysis Job before starting a new one");
                return;
            }

            this.ReExportSavedDataWorker.RunWorkerAsync();
            Invoke(updateStatusD, "\nAnalyzing Existing Data for the Selected" +
                                 @" Assignment");
        }

        /// <summary>
        /// The default assignment, ID 1, cannot be renamed. The index is saved because rebinding
        /// the list resets the selection; it is put back afterwards, and the list is rebound even
        /// when the dialog was cancelled.
        /// </summary>
        private void button2_Click(object sender,EventArgs e)
        {
            if (backgroundWorker1.IsBusy || backgroundWorker2.IsBusy)
            {
                Invoke(updateStatusD, @"Cannnot make configuration changes while Garterel gathers or analyzes data.");
                return;
            }

            if (DbHelperEF.CurrentAssignmentID == 1)
            {
                Invoke(updateStatusD, "\n" + @"Cannot rename the default assignment" + "\n");
                return;
            }

            SolidWorksBatchGUI.Forms.AddNewAssignment form = new SolidWorksBatchGUI.Forms.AddNewAssignment();
            form.SetFormParameters("Rename Assignment");
            form.ShowDialog();


            int oldIndex = this.comboBox1.SelectedIndex;

            if (form.addOrRenamessignment == true)
            {
                string name = form.textOfAssignment;
                DbHelperEF.UpdateAssignmentName(name);

            }

            this.comboBox1.DataSource = this.dataBaseHelper.GetListOfAssignmentsAsDataTable();
            this.comboBox1.DisplayMember = "Name";
            this.comboBox1.SelectedIndex = oldIndex;
        }

        private void button4_Click(object sender,EventArgs e)
        {
            // The Browse button shares the menu handler, including its busy check.
            this.selectRootDirToolStripMenuItem_Click(null,null);
        }

        private void pauseToolStripMenuItem_Click(object sender,EventArgs e)
        {
        }

        private void ReExportSavedDataWorker_ProgressChanged(object sender,ProgressChangedEventArgs e)
        {
            
            // Receives 1, 15, 75, 95 and 100 from the export worker.
            progressBar1.Value = e.ProgressPercentage;
        }

        private void richTextBox1_LinkClicked(object sender,LinkClickedEventArgs e)
        {
            // Opens the clicked link text with the system's default handler, including the file
            // link written after an export.
            System.Diagnostics.Process.Start(e.LinkText);
        }
        /// <summary>
        /// Counts files, features and submitting students in the selected assignment. A message is
        /// written only when there is at least one file and one student; it runs on a worker
        /// thread, so output goes through Invoke.
        /// </summary>
        private void backgroundWorkerAssignmentMetrics_DoWork(object sender,DoWorkEventArgs e)
        {
            int numberofFiles = DbHelperEF.GetNumberOfFilesInSelectedAssignment();
            int numberofFeatures = DbHelperEF.GetNumberOfFeaturesInSelectedAssignment();
            int numberofstudentswithsubmissions = DbHelperEF.GetNumberOfStudentsWhoSubmittedSomething();
            string assignmentName = DbHelperEF.GetAssignmentName();

            if( numberofFiles > 0 && numberofstudentswithsubmissions > 0)
            {
                Invoke(updateStatusD, "");
                System.Text.StringBuilder msg1 = new System.Text.StringBuilder();

                msg1.Append("\"");
                msg1.Append(assignmentName);
                msg1.Append("\" contains ");
                msg1.Append(numberofFiles);
                msg1.Append(" files and ");
                msg1.Append(numberofFeatures);
                msg1.Append(" features submitted by ");
                msg1.Append(numberofstudentswithsubmissions);
                msg1.Append(" students.");
                msg1.Append("You can analyze more files (which will be added to the assignment) or export the existing saved data. ");


                Invoke(updateStatusD, msg1.ToString());
            }
            
        }
    }
}
