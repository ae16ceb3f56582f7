/*
 * Drives a grading run on a BackgroundWorker in two separate passes. PerformDataCollection checks
 * the license and opens SOLIDWORKS. It then analyzes every rubric item into the static comparison
 * list and registers a data collection record. Next it feeds each submission file (loose, in
 * student folders or in zip archives) through SWFile into the database, closing SOLIDWORKS in a
 * finally. ReExportSavedData reads the database back to build the workbook: raw data, grades when
 * rubric items exist, plagiarism results and a summary, then it saves, optionally uploads and logs
 * links. Both passes stop through ExceptionStopWork, thrown when CancellationPending is seen at a
 * checkpoint.
 */
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.Database;
using Renvolin.GoogleAuthentication;
using Renvolin.Utilities;
using Renvolin.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Windows;

namespace Renvolin.DataProcessing
{
    /// <summary>
    /// Each entry point builds its own SOLIDWORKS manager, calculators and output utilities; the
    /// only field is the upload result.
    /// </summary>
    internal class Analysis
    {
        /// <summary>
        /// Result of the most recent upload; it stays false, or keeps its previous value, when the
        /// upload option is off.
        /// </summary>
        private bool sucessfullyUploadedFile;

        /// <summary>
        /// Runs the whole collection on the worker thread; returns before touching SOLIDWORKS when
        /// the license check reports expired. Returns true when Stop (the worker's cancellation)
        /// ended it.
        /// </summary>
        internal bool PerformDataCollection(BackgroundWorker workerThread)
        {
            #region Start Up

            // An expired license returns false, so the caller sees the run as not cancelled even
            // though nothing was collected.
            if (CheckLicenseBeforeDataCollectionStarts())
                return false;

            // Runs before SOLIDWORKS starts and sets progress to 1 so the bar moves as soon as the
            // submission preview is listed.
            ShowAnalysisStartMessages(workerThread);

            M.SendMessage("SOLIDWORKS Started");
            // Take care of starting up Solidworks and setting the setting for selections
            SolidworksManager gradingSolidworksManager = new SolidworksManager();

            // From here on, the finally below closes SOLIDWORKS whatever fails.
            try
            {
                // Rubric items must be analyzed first, because the static comparison list is
                // cleared and refilled here before any submission is read.
                AnalyzeRubricItems(gradingSolidworksManager);
                // Closes the rubric files so the first submission starts with no documents open.
                gradingSolidworksManager.CloseAllSWDocs();

                // Take reference for Data Collection
                int dataCollectionID = DBHelper.AddDataCollection();

                #endregion Start Up
                // START MAIN LOOP
                // Individual files take priority; an assignment type outside both groups opens
                // SOLIDWORKS but grades nothing.
                if (GradingIndividualFiles())
                {
                    // Loose files and given file lists are graded one by one, and every student
                    // row and file is stored under the ID from AddDataCollection.
                    GradeAllIndividual_Files(gradingSolidworksManager, dataCollectionID, workerThread);
                }
                else if (GradingFolders())
                {
                    // Each subfolder or zip in the root is one student, and all its SOLIDWORKS
                    // files are stored under that student.
                    GradeAllIndividual_Folders(gradingSolidworksManager, dataCollectionID, workerThread);
                }
            }
            catch (ExceptionStopWork)
            {
                // Handles a stop that escapes the grading loops; both loops catch their own
                // ExceptionStopWork and break, so a normal stop ends in the return below.
                M.SendMessage("Data Collection Stopped");
            }
            catch (Exception eee) { ProcessOuterMainLoopError(eee); }
            finally
            {
                #region Clean Up

                // Runs on success, stop or failure, closing open documents before SOLIDWORKS
                // itself.
                CleanUpDataCollection(gradingSolidworksManager);

                #endregion Clean Up
            }
            // True whenever a stop was requested, including when the stop was caught inside a
            // loop; false after an expired-license exit.
            return workerThread.CancellationPending;
        }

        #region Data Collection Sub Functions

        /// <summary>
        /// Progress counts folders, not files: the counter moves only after a folder finishes, and
        /// a folder that fails is skipped without advancing it. With 10 folders and folder 3
        /// failing, folder 4 reports as 3 of 10.
        /// </summary>
        private void GradeAllIndividual_Folders(SolidworksManager solidworksManager, int dataCollectionID, BackgroundWorker workerThread)
        {
            // In zip mode these are .zip files, otherwise subdirectories, both taken only from the
            // top level of the root path.
            string[] genericFolders = GetFoldersToGrade();
            // The ETA total is the number of folders found, fixed before any is opened.
            ETACalculator etaCalc = new ETACalculator(genericFolders.Count());
            int i = 1;

            foreach (var folderPath in genericFolders)
            {
                try
                {
                    // Create Folder Object
                    StudentFolder genericFolder = ProcessGenericFolder(folderPath, dataCollectionID);

                    // Numbering restarts at 1 for each folder and is passed to SWFile as its local
                    // file counter.
                    int countFile = 1;
                    // The student row was already added by ProcessGenericFolder, so a failed unzip
                    // leaves a student with no files and does not advance progress.
                    if (genericFolder.unzipError) continue;
                    List<string> filesInFolder = genericFolder.GetSOLIDWORKSfilesInFolder();
                    M.SendMessage(genericFolder.ReportNumFilesSubmitedByStudentInFolder());
                    foreach (var filePath in filesInFolder)
                    {
                        try
                        {
                            // The username comes from the folder rather than the file, and
                            // per-file name logging is off because the folder summary was just
                            // printed.
                            ProcessIndividualFile(filePath, solidworksManager, dataCollectionID, genericFolder.userName, countFile, false);
                        }
                        catch (Exception eee)
                        {
                            // A bad file is logged and skipped; the rest of the folder is still
                            // graded.
                            ProcessIndividualFileDataCollectionError(eee, filePath);
                        }
                        // Advances even after a failed file. The cancellation check right after
                        // sits outside the inner try, so its ExceptionStopWork reaches the
                        // folder-level handler instead of being logged as a file error.
                        countFile++;

                        // is thread done
                        if (workerThread.CancellationPending) throw new ExceptionStopWork();
                    }
                    // Every document is closed after each folder, regardless of
                    // KeepSingleUsersFilesOpen, since the default alwaysclose is used.
                    CloseSolidworksFiles(solidworksManager);
                    // Can throw ExceptionStopWork after reporting, which the handler below turns
                    // into a break.
                    UpdateProgressReports(i, etaCalc, workerThread);
                    i++;
                }
                catch (ExceptionStopWork)
                {
                    M.SendMessage("Stopped Collecting Data");
                    // Leaves the folder loop but still falls through to the metrics below.
                    break;
                }
                catch (Exception eFolder)
                {
                    // Any other folder failure skips the rest of that folder and moves on to the
                    // next.
                    ProcessFolderError(eFolder, folderPath);
                }
            }
            // Reports speed for the whole data collection ID, including files stored before a
            // stop.
            ShowDataCollectionMetrics(etaCalc, dataCollectionID);
        }

        /// <summary>
        /// Unlike the folder loop, cancellation is seen only in UpdateProgressReports after a file
        /// finishes. Also, i advances even when a file fails, so if file 2 of 5 throws, file 3
        /// still reports 3 of 5.
        /// </summary>
        private void GradeAllIndividual_Files(SolidworksManager solidworksManager, int dataCollectionID, BackgroundWorker workerThread)
        {
            // swFile mode lists SOLIDWORKS files at the top level of the root; specificFilesGiven
            // uses the configured list as is.
            List<string> individualFilesToGrade = GetIndividualFilesToGrade();
            ETACalculator etaCalc = new ETACalculator(individualFilesToGrade.Count());

            int i = 1;

            foreach (string filePath in individualFilesToGrade)
            {
                try
                {
                    // Passes no username, so the student is keyed on f.userName, and each file's
                    // user name is logged.
                    ProcessIndividualFile(filePath, solidworksManager, dataCollectionID);
                    CloseSolidworksFiles(solidworksManager);
                    UpdateProgressReports(i, etaCalc, workerThread);
                }
                catch (ExceptionStopWork) { M.SendMessage("Stopped Collecting Data"); break; }
                catch (Exception eee) { ProcessIndividualFileDataCollectionError(eee, filePath); }
                i++;
            }

            ShowDataCollectionMetrics(etaCalc, dataCollectionID);
        }

        /// <summary>
        /// The index i counts every rubric item in database order, including ones that fail. It
        /// therefore matches the item's position in GetListOfRubricItemJoinFile but not always its
        /// position in listOfFilesToCompare: if item 0 fails, item 1 is built with index 1 yet
        /// stored at position 0.
        /// </summary>
        private void AnalyzeRubricItems(SolidworksManager grader)
        {
            M.SendMessage("Analyzing configuration and/or rubric item(s)");
            // The list is static, so it is emptied first to drop items left from any earlier run.
            ShapeComparisonV2.listOfFilesToCompare.Clear();
            int i = 0;
            foreach (RubricItemJoinFile ru in DBHelper.GetListOfRubricItemJoinFile())
            {
                try
                {
                    ShapeComparisonV2 rubricFile = new ShapeComparisonV2(ru, grader, i);
                    // Do the analysis and store in a data class
                    M.SendMessage("Gathering rubric item data for " + rubricFile.fileName);
                    // A failure here or in the update below leaves the item out of the comparison
                    // list, which the error message calls removal from the rubric.
                    rubricFile.AnalyzeRU();
                    // Results are written back to the rubric item's database record before the
                    // item joins the comparison list.
                    DBHelper.UpdateRubricItemWithFileComparisonData(rubricFile);
                    ShapeComparisonV2.listOfFilesToCompare.Add(rubricFile);
                }
                catch (Exception e) { ProcessRubricItemError(e, ru); }
                i++;
            }
        }

        /// <summary>
        /// Reports ETA and percentage for count items done, then throws ExceptionStopWork if a stop
        /// is pending, so the last report reflects the finished item.
        /// </summary>
        private void UpdateProgressReports(int count, ETACalculator etaCalc, BackgroundWorker workerThread)
        {
            UpdateETAmessage(etaCalc.CalculateEta(count));
            workerThread.ReportProgress(etaCalc.CalcPercentFinished(count));
            if (workerThread.CancellationPending)
            {
                throw new ExceptionStopWork();
            }
        }
        #endregion Data Collection Sub Functions

        #region Analysis
        /// <summary>
        /// Steps run in a fixed order: each writes into the same workbook, and grades are
        /// calculated before they are written. SaveWorkBook comes before the upload, which sends
        /// the combined Excel output file. A stop at any checkpoint ends the run without saving.
        /// </summary>
        internal void ReExportSavedData(BackgroundWorker workerThread)
        {
            try
            {
                ReExport_StartUpWrapper(workerThread);
                // The output utility is built with the rubric item count; with zero items the
                // grade steps are skipped and only raw data, plagiarism and summary sheets are
                // written.
                int numRubricItems = DBHelper.GetListOfRubricItemJoinFile().Count();
                var g1 = new GenerateOutputFileUtility(numRubricItems);
                var g = new GraderProcessor();

                WriteRawDataWrapper(g1, workerThread);

                if (numRubricItems > 0)
                {
                    CalculateAllGradeFiles_Wrapper(g1, g, workerThread);
                }
                CheckForPlagiarism_Wrapper(g1, workerThread);

                WriteSummarySheet_Wrapper(g1, workerThread);
                // Saved before the upload and the link logging, which both read the saved file.
                g1.SaveWorkBook();
                MaybeUploadDataToGarterelDotCom();
                // Failures here are reported but do not stop the remaining step.
                WriteAppDataFile_Wrapper();
                ReExport_FinishingUp_Wrapper(workerThread);
            }
            catch (ExceptionStopWork)
            {
                M.SendMessage("Stopped Analyzing Data");
            }
            catch (Exception e)
            {
                M.SendMessage("An error occured while generating the output file.\n" + e.Message);
                ErrorReporting.ReportError(e);
            }
        }


        private void MaybeUploadDataToGarterelDotCom()
        {
            if (Config.UseGarterelDotComMailMerge)
            {
                M.MM("Uploading file to Garterel.com");
                sucessfullyUploadedFile = GarterelDotComAPIAccess.UploadFileToGarterelDotCom(Config.combinedOutputFiles_Excel);
            }
        }

        private void ReExport_FinishingUp_Wrapper(BackgroundWorker workerThread)
        {
            DBHelper.RefreshDBContext();
            WriteHyperLinksToOutputLog();
            DBHelper.UpdateAssignmentExportInformation();
            GC.Collect();
        }

        private void WriteSummarySheet_Wrapper(GenerateOutputFileUtility g1, BackgroundWorker workerThread)
        {
            SendMessage_CheckIfCanceled("Finishing up.", workerThread);
            g1.GenerateSummarySheet();
        }

        private void CheckForPlagiarism_Wrapper(GenerateOutputFileUtility g1, BackgroundWorker workerThread)
        {
            SendMessage_CheckIfCanceled("Checking for Plagiarism", workerThread);
            // Plagiarism analysis runs whether or not there are rubric items.
            var p = new CheckForCheating();
            p.AnalyzeFilesForCheating();
            SendMessage_CheckIfCanceled("Writing Plagiarism Results", workerThread);
            g1.WritePlagiarismAnalysisToOutputFile(p);
        }

        private void CalculateAllGradeFiles_Wrapper(GenerateOutputFileUtility g1, GraderProcessor g, BackgroundWorker workerThread)
        {
            SendMessage_CheckIfCanceled("Calculating file grades.", workerThread);
            g.CalculateIndividualFileGrades();
            SendMessage_CheckIfCanceled("Writing File Grades", workerThread);
            g1.WriteFileGradesToOutputFiles(g);

            SendMessage_CheckIfCanceled("Calculating Assignment Grades", workerThread);
            g.CalculateAssignmentGrades();
            SendMessage_CheckIfCanceled("Writing Assignment Grades", workerThread);
            g1.WriteAssignmentGradesToFile(g);
            // The mail-merge spreadsheet is written whenever grades are, the Word merge only with
            // its option on.
            g1.WriteMailMergeSpreadSheetOutputFile(g);

            if (Config.UseMailMergeMSWordandOutlook)
            {
                WriteMailMergeWordDoc_Wrapper(g1, g, workerThread);
            }
        }

        private void WriteMailMergeWordDoc_Wrapper(GenerateOutputFileUtility g1, GraderProcessor g, BackgroundWorker workerThread)
        {
            SendMessage_CheckIfCanceled("Generating Mail Merge", workerThread);
            g1.WriteWordDocMailMerge(g);
        }

        /// <summary>
        /// Output file names are refreshed before anything writes them, then assignment information
        /// is updated and the database context refreshed.
        /// </summary>
        private void ReExport_StartUpWrapper(BackgroundWorker workerThread)
        {
            Config.UpdateOutputFileNames();
            M.SendMessage("Output files are in the root folder. " + Config.RootPath);
            DBHelper.UpdateAssignmentInformation();
            DBHelper.RefreshDBContext();
        }

        private void WriteRawDataWrapper(GenerateOutputFileUtility g1, BackgroundWorker workerThread)
        {
            SendMessage_CheckIfCanceled("Gathering File Information", workerThread);
            g1.GenerateRawDataOutput();
        }

        /// <summary>
        /// The raw data, grade, mail merge, plagiarism and summary steps call this first, so a stop
        /// takes effect between steps, never in the middle of one; the step name is logged before
        /// the check.
        /// </summary>
        private void SendMessage_CheckIfCanceled(string message, BackgroundWorker workerThread)
        {
            M.SendMessage(message);
            if (workerThread.CancellationPending)
            {
                M.SendMessage("Canceling job");
                throw new ExceptionStopWork();
            }
        }

        /// <summary>
        /// Failure to record output file names is reported but never aborts the export.
        /// </summary>
        private void WriteAppDataFile_Wrapper()
        {
            try
            {
                Config.WriteOutFileNamesToAppDataFile();
            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }
        }

        /// <summary>
        /// With the default true every call closes all documents; false keeps them open only when
        /// KeepSingleUsersFilesOpen is set. All calls in this class use the default.
        /// </summary>
        private void CloseSolidworksFiles(SolidworksManager gradingSolidworksManager, bool alwaysclose = true)
        {
            if (alwaysclose)
            {
                gradingSolidworksManager.CloseAllSWDocs();
            }
            else
            {
                if (!Config.KeepSingleUsersFilesOpen)
                {
                    gradingSolidworksManager.CloseAllSWDocs();
                }
            }
        }

        /// <summary>
        /// Closes open documents before shutting SOLIDWORKS down, then forces a garbage collection.
        /// </summary>
        private void CleanUpDataCollection(SolidworksManager gradingSolidworksManager)
        {
            CloseSolidworksFiles(gradingSolidworksManager);
            SolidworksManager.CloseSW();
            GC.Collect();
        }

        #endregion Analysis

        #region Error Processing

        /// <summary>
        /// Logs the full exception text, since this error ends the whole collection.
        /// </summary>
        private void ProcessOuterMainLoopError(Exception eee)
        {
            M.SendMessage("A major unrecoverable error  occured during data collection:");
            M.SendMessage("Check integrity of files and folders.");
            M.SendMessage("Contact support with error messages and as much as information as possible.");
            M.SendMessage(eee.ToString());
            DBHelper.RefreshDBContext();
            ErrorReporting.ReportError(eee);
        }

        /// <summary>
        /// Logs only the exception message; the full exception goes to ErrorReporting.
        /// </summary>
        private void ProcessFolderError(Exception eFolder, string genericFolder)
        {
            M.SendMessage("Error encountered for folder: " + genericFolder);
            M.SendMessage(eFolder.Message);
            M.SendMessage("The folder will be not be graded");
            DBHelper.RefreshDBContext();
            ErrorReporting.ReportError(eFolder);
        }

        /// <summary>
        /// The item is already absent from the comparison list, because AnalyzeRubricItems adds it
        /// only after analysis and the database update succeed.
        /// </summary>
        private void ProcessRubricItemError(Exception e, RubricItemJoinFile ru)
        {
            M.SendMessage(Config.line);
            M.SendMessage("A problem exists with a rubric item. The rubric item was removed from the grading rubric due to the error.");
            M.SendMessage("Grading files will likely not work properly and will result in more errors.");
            M.SendMessage("Likely, you should fix the problem before proceeding for best results.");
            M.SendMessage("The rubric item name is: " + ru.Name);
            M.SendMessage("The rubric item file path is: " + ru.FilePath);
            M.SendMessage("The error is :" + e.Message);
            M.SendMessage(Config.line);
            DBHelper.RefreshDBContext();
            ErrorReporting.ReportError(e);
        }

        #endregion Error Processing

        #region Analysis Functions

        /// <summary>
        /// The student is stored under the data collection before any unzip, keyed on the userName
        /// StudentFolder derives from the path.
        /// </summary>
        private StudentFolder ProcessGenericFolder(string genericFolder, int dataCollectionID)
        {
            StudentFolder studentFolder = new StudentFolder(genericFolder);
            studentFolder.studentID = DBHelper.AddStudent(dataCollectionID, studentFolder.userName);

            if (Config.SelectedAssignmentType == AssignmentTypes_e.zippedfolders)
            {
                studentFolder.isZippedFolder = true;
                try
                {
                    // An IOException is swallowed, so grading continues as if extraction
                    // succeeded; any other failure sets unzipError and the caller skips the
                    // folder.
                    System.IO.Compression.ZipFile.ExtractToDirectory(studentFolder.folderPath, studentFolder.GetUnzippedName());
                }
                catch (IOException)// directory exsits
                {
                }
                catch (Exception eZipError)
                {
                    M.SendMessage("Error unzipping folder for: " + studentFolder.userName + " " + eZipError.ToString());
                    ErrorReporting.ReportError(eZipError);
                    studentFolder.unzipError = true;
                }
            }

            return studentFolder;
        }

        private bool GradingFolders()
        {
            return (Config.SelectedAssignmentType == AssignmentTypes_e.zippedfolders || Config.SelectedAssignmentType == AssignmentTypes_e.folders);
        }

        private void ProcessIndividualFileDataCollectionError(Exception eFile, string filePath)
        {
            M.SendMessage("Error encountered for file: " + filePath);
            M.SendMessage(eFile.Message);
            M.SendMessage("The file will be not be graded");
            DBHelper.RefreshDBContext();
            ErrorReporting.ReportError(eFile);
        }

        /// <summary>
        /// The student row is keyed on f.userName, so the username argument only reaches SWFile;
        /// files flagged doNotAddToDB store nothing.
        /// </summary>
        private void ProcessIndividualFile(string filePath, SolidworksManager solidworksManager, int dataCollectionID, string username = null, int localfilecounter = 1, bool reportusername = true)
        {
            SWFile f = new SWFile(filePath, solidworksManager, username, localfilecounter, dataCollectionID);
            if (f != null && f.doNotAddToDB == false)
            {
                int studentID = DBHelper.AddStudent(dataCollectionID, f.userName);
                DBHelper.AddStudentFileAndFeatures(f, studentID, dataCollectionID);

                if (reportusername)
                {
                    M.SendMessage(f.userName);
                }
            }
        }

        private bool GradingIndividualFiles()
        {
            return (Config.SelectedAssignmentType == AssignmentTypes_e.swFile || Config.SelectedAssignmentType == AssignmentTypes_e.specificFilesGiven);
        }

        private void ShowDataCollectionMetrics(ETACalculator etaCalc, int dataCollectionID)
        {
            // Elapsed time runs from when the ETA calculator was created, just before the first
            // file or folder.
            Dictionary<string, string> speedMetrics = DBHelper.CalculateDataCollectionSpeedMetrics(etaCalc.CalculateElapsedTimeFromStart(), dataCollectionID);

            M.SendMessage(" ");
            M.SendMessage("Data collection metric");
            foreach (var item in speedMetrics)
            {
                M.SendMessage(item.Key + ": " + item.Value);
            }
            M.SendMessage(" ");
        }

        private string[] GetFoldersToGrade()
        {
            if (Config.SelectedAssignmentType == AssignmentTypes_e.zippedfolders)
            {
                return Directory.GetFiles(Config.RootPath, "*.zip");
            }
            return Directory.GetDirectories(Config.RootPath);
        }

        private List<string> GetIndividualFilesToGrade()
        {
            if (Config.SelectedAssignmentType == AssignmentTypes_e.swFile)
            {
                return SWFile.GetSWFilesList(Config.RootPath, SearchOption.TopDirectoryOnly);
            }
            return Config.filesToIndividuallyAnalyze;
        }

        private void ShowAnalysisStartMessages(BackgroundWorker workerThread)
        {
            M.SendMessage(Config.line);
            M.SendMessage("Analysis Started");
            M.SendMessage(Config.line);
            M.SendMessage("GW found these submissions\n");
            GenerateExtractionPreview g = new GenerateExtractionPreview();
            M.SendMessage(string.Join("\n", g.GetTheData()));
            M.SendMessage(Config.line);
            // Requires the worker to report progress; 1 percent marks the start.
            workerThread.ReportProgress(1);
        }
        #endregion Analysis Functions

        /// <summary>
        /// Returns true when collection must not start, the reverse of a pass check.
        /// </summary>
        internal bool CheckLicenseBeforeDataCollectionStarts()
        {
            if (Config.gw_license.Expired)
            {
                M.SendMessage("You cannot analyze more files with an expired license");
                M.SendMessage(Config.gw_license.Status_Long());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handed to the UI thread by the message log, because this runs on the worker thread.
        /// </summary>
        private void UpdateETAmessage(string progress)
        {
            M.UpdateETA(progress);
        }

        private void WriteHyperLinksToOutputLog()
        {
            // Mail merge counts as used if either the Word/Outlook option or the website option is
            // on.
            bool wasmailmergeused = Config.UseMailMergeMSWordandOutlook || Config.UseGarterelDotComMailMerge;

            // Links are logged only when rubric items exist and a merge option is on. The Word
            // option takes precedence when both are set, so the website preview is never launched
            // then.
            if (DBHelper.GetListOfRubricItemJoinFile().Count() > 0 & wasmailmergeused)
            {
                if (Config.UseMailMergeMSWordandOutlook)
                {
                    try
                    {
                        if (File.Exists(Path.GetFullPath(Config.mailMergeWordDocxFilePath)))
                        {
                            M.SendMessage("");
                            M.SendMessage("Mail merge file is: ");
                            // The link target is the full path behind a file-scheme prefix, while
                            // the text shown is the configured path.
                            var mailMergeFileName = @"file:\\\" + Path.GetFullPath(Config.mailMergeWordDocxFilePath);
                            M.SendHyperLink(Config.mailMergeWordDocxFilePath, mailMergeFileName);
                            M.SendMessage("When opening the file, enable the sql query by clicking 'yes'");
                            M.SendMessage("");
                        }
                        else
                        {
                            M.SendMessage("The mailmerge file does not exists. Likley some error prevented it's creation. ");
                            M.SendMessage("");
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorReporting.ReportError(e);
                    }
                }
                else
                {
                    M.SendMessage("");
                    M.SendMessage("Mail merge file is at: ");
                    string s1_mailMergeAddress = "https://garterel.com";

                    // Shows the site address, then may open a browser preview.
                    M.SendHyperLink(s1_mailMergeAddress, s1_mailMergeAddress);
                    M.SendMessage("");

                    // Maybe Launch Garterel.com
                    GarterelDotComAPIAccess.MaybeLaunchWebBrowserWithMailMergePreview();
                }
            }

            // The workbook link is logged whatever the mail-merge settings are.
            if (File.Exists(Path.GetFullPath(Config.combinedOutputFiles_Excel)))
            {
                M.SendMessage("Output file is:");
                M.SendMessage("");
                var exelFileName = @"file:\\\" + Path.GetFullPath(Config.combinedOutputFiles_Excel);
                M.SendHyperLink(Config.combinedOutputFiles_Excel, exelFileName);
                M.SendMessage("");
            }
            else
            {
                M.SendMessage("The output file does not exists. Likley some error prevented it's creation. ");
                M.SendMessage("");
            }
        }
    }
}
