/*
 * Runs the program's start-up sequence from the constructor. It wires root folder status updates,
 * prepares the data folders and database, starts a background licence and update check, checks the
 * registry for the target version, applies the first recent data collection and reads saved
 * configurations. A settings file named as the first command-line argument can then select or
 * create an assignment, add a rubric item and students, load a configuration and choose an action.
 * The action is only stored in commandLineAction and runs from the worker's completion handler, so
 * it waits for the licence to be read. Dispose cancels and releases the worker.
 */
using Renvolin.Data;
using Renvolin.Utilities;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Renvolin.Database;
using Renvolin.ConfigurationNS;

namespace Renvolin.ConfigurationNS {
    public class StartupProcesses : IDisposable {
        /// <summary>
        /// Created on every construction path, so Dispose can use it without a null check.
        /// </summary>
        BackgroundWorker backgroundWorkerCheckLicenseAndUpdates;
        /// <summary>
        /// The settings file's action, started once the licence worker has read the licence.
        /// </summary>
        string commandLineAction;

        public StartupProcesses() {

            // Subscribed before RootPath is first set, so the root folder handler is already in
            // place for every later path update.
            RunReadynessStatus.Add_UpdateUIRootFolder_to_ConfigUpdateRootFolderCallBack();
            SetRootPathToDesktop();
            // Sets Config.pathToDB among other paths, and runs before the database preparation
            // that follows.
            CreateDataFoldersAndPathes();

            Renvolin.Database.DBsetup.PrepareDBforUse_startUp(true);

            // From here on, the licence and update check runs on a worker thread while the rest of
            // the constructor continues.
            CheckLicense_CheckForUpdates_onNewWorkerThread();
            SetupAssignmenttypes();


            Config.secretkeycombined = "YOUR_SECRET_KEY_PART" + Config.secretkey2 + Config.secretkey3;

            CheckforSolidworks_wrapper();
            SetConfigurationToPreviousDataCollection();

            PersistentData.Read_saveable_configurations_from_file();

            // Command line parsing comes last because its action (started when the licence has
            // been read) needs everything above already set up.
            ParseCommandLineArgs();

        }

        private void CheckLicense_CheckForUpdates_onNewWorkerThread() {


            backgroundWorkerCheckLicenseAndUpdates = new BackgroundWorker();
            // Dispose calls CancelAsync, which throws unless cancellation is supported.
            backgroundWorkerCheckLicenseAndUpdates.WorkerSupportsCancellation = true;
            backgroundWorkerCheckLicenseAndUpdates.DoWork += BackgroundWorkerCheckLicenseAndUpdates_DoWork;
            backgroundWorkerCheckLicenseAndUpdates.RunWorkerCompleted += BackgroundWorkerCheckLicenseAndUpdates_RunWorkerCompleted;
            backgroundWorkerCheckLicenseAndUpdates.RunWorkerAsync();

        }

        private void SetRootPathToDesktop() {
            Config.RootPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }

        #region Command line parsing
        /// <summary>
        /// GetCommandLineArgs puts the executable at index 0, so a count above 1 means at least one
        /// real argument, and only the first is used. Any exception from the settings file is
        /// swallowed: steps that already ran stay in effect, and commandLineAction stays unset.
        /// </summary>
        private void ParseCommandLineArgs() {
            string[] args = Environment.GetCommandLineArgs();

            try {
                if(args.Count() > 1) {
                    Process_Args(args);
                }
            } catch(Exception) {
            }
        }

        private void Process_Args(string[] args) {
            string filepath = args[1];
            // A path that does not exist is skipped without a message.
            if(File.Exists(filepath)) {

                JObject SettingsJObject = JObject.Parse(File.ReadAllText(filepath));

                // Mode is compared in lower case, so "New" and "NEW" both match, and any other
                // mode leaves the current assignment as it is. A missing Assignment or Mode throws
                // here, before anything has changed.
                var mode = ((string)SettingsJObject["Assignment"]["Mode"]).ToLower();

                if(mode == "existing") {
                    DBHelper.CurrentAssignmentID = (int)SettingsJObject["Assignment"]["idAssignment"];
                } else if(mode == "new") {
                    DBHelper.AddAssignmentWithName((string)SettingsJObject["Assignment"]["Name"]);
                }

                // The rubric item is optional. It is tied to the current assignment, which the
                // mode step may have just changed, before it is stored.
                var RubricItemObject = SettingsJObject["RubricItem"];
                if(RubricItemObject != null) {
                    RubricItemJoinFile item = RubricItemJoinFile.DeserializeObject(RubricItemObject.ToString());
                    item.Assignment_Id = DBHelper.CurrentAssignmentID;
                    Update_item_file_path(item);
                    Config.RubricItemsCombined.Add(item);
                    DBHelper.UpdateOrAddRubricItemJoinFiles();
                }

                // Students is optional too. Each entry must hold FirstName, LastName, Email and
                // Username, because a missing key makes ToString throw and stops the remaining
                // entries.
                var studentsArray = (JArray)SettingsJObject["Students"];

                if(studentsArray!=null) {
                    foreach(JToken sJToken in studentsArray) {
                        JObject sJObject = (JObject)sJToken;
                        AddStudent_s_ToDB(sJObject);
                        
                    }
                }

               
                // Configuration is required. Without it, processing ends here, after the
                // assignment, rubric item and students have already been written.
                Config.DeserializeConfig(SettingsJObject["Configuration"].ToString());
                // Runs after the configuration is loaded, so the rewrite applies to RootPath as it
                // stands at that point.
                UpdateRootPathFromOldComputer();
                Config.closeGarterelWhenAnalysisFinished = true;
                // A missing action throws when it is lowered, so the file is applied but nothing
                // starts; only "analysis" and "reexport" start anything.
                commandLineAction = ((string)SettingsJObject["action"]).ToLower();
            }
        }

        /// <summary>
        /// Starts the settings file's action on the main window. Kept out of Process_Args because it
        /// names MainWindow, a WPF type: the settings processing above also runs without WPF.
        /// </summary>
        private void StartAction(string action) {
                // Both handlers are called directly, with a null sender and null arguments.
                if(action == "analysis") {
                    MainWindow.main.StartAnalysisButton_Click(null, null);
                }
                if(action == "reexport") {
                    MainWindow.main.ReAnalyzeButton_Click(null, null);
                }
        }

        private void UpdateRootPathFromOldComputer() {
            Config.RootPath = generic_update_file_path(Config.RootPath);
        }

        /// <summary>
        /// Replaces every occurrence of one fixed folder prefix with another, so a path stored on
        /// one machine points at the matching folder here. Paths without the prefix come back
        /// unchanged, and a null path throws.
        /// </summary>
        private string generic_update_file_path(string localpath) {
            string oldpath = "C:\\Users\\devuser\\source\\repos\\GarterelTests\\";

            if(localpath.Contains(oldpath)) {
                localpath = localpath.Replace(oldpath, "C:\\Users\\devuser\\git\\renvolin_tests\\");
            }
            return localpath;
        }

        private void Update_item_file_path(RubricItemJoinFile item) {
            item.FilePath = generic_update_file_path(item.FilePath);
        }

        private void AddStudent_s_ToDB(JObject s) {
            DBHelper.Add_Student_Information(s["FirstName"].ToString(), s["LastName"].ToString(), s["Email"].ToString(), s["Username"].ToString());
        }

        #endregion

        private void SetConfigurationToPreviousDataCollection() {
            List<DataCollection> recent = DBHelper.GetRecentDataCollection();
            if(recent != null) {
                // Uses the first entry returned; a null or empty list leaves the configuration as
                // it is.
                DataCollection Usethis = recent.FirstOrDefault();
                if(Usethis != null) {
                    DBHelper.SetConfigurationToADataCollection(Usethis);
                }
            }
        }

        #region Check for solidworks versions
        /// <summary>
        /// The registry probe writes its trace straight to the console.
        /// </summary>
        private static void W(string text) {
            Console.WriteLine(text);
        }

        /// <summary>
        /// A failed check only produces messages and sets Config.CorrectVersionOfSWExists to false;
        /// start-up carries on either way.
        /// </summary>
        private void CheckforSolidworks_wrapper() {

            if(!CheckforCorrectVersionOfSolidworks()) {
                int version_number = Convert.ToInt32(Config.SW_version_target);
                M.SendMessage(Config.line);
                M.SendMessage("Garterel did not find a reference to SOLIDWORKS " + version_number + " in the Windows registry.");
                M.SendMessage("Are you sure SOLIDWORKS " + version_number + " exists on this computer?");
                M.SendMessage("Did you install the wrong version of Garterel?");
                M.SendMessage("Garterel either will not work properly, or SOLIDWORKS has been installed in an abnormal manner. ");
                M.SendMessage(Config.line);
                Config.CorrectVersionOfSWExists = false;
                return;
            } else {
                Config.CorrectVersionOfSWExists = true;
            }


        }

        /// <summary>
        /// Probes ClassesRoot for one ProgID per year, pairing year 2005 with suffix 13 and
        /// counting both up together: 2020 maps to suffix 28, and the last year, 2029, maps to 37.
        /// A year counts only when both the ProgID key and its CLSID subkey exist. A target outside
        /// 2005 to 2029 returns false, and a target that does not convert to an int throws.
        /// </summary>
        public static bool CheckforCorrectVersionOfSolidworks() {
            // These only get entered when solidworks installs, so if it exists, Solidworks is correctlly installed. 
            // also: Check SldWorks.Application.N\CLSID
            List<int> SldworksVersions_installed = new List<int>();


            int SubkeyConstant = 13;
            for(int i = 2005; i < 2030; i++) {
                string subkeyname = "SldWorks.Application." + SubkeyConstant;

                if(Registry.ClassesRoot.OpenSubKey(subkeyname) != null) {
                    W("Sldworks " + i + " exists. subkeyname =  " + subkeyname);
                    subkeyname += @"\CLSID";

                    if(Registry.ClassesRoot.OpenSubKey(subkeyname) != null) {
                        W("Class ID exists");
                        SldworksVersions_installed.Add(i);

                    }
                }
                SubkeyConstant++;
            }
            int target_version = Convert.ToInt32(Config.SW_version_target);
            return SldworksVersions_installed.Contains(target_version);

        }

        #endregion

        /// <summary>
        /// RunWorkerCompleted is raised through the synchronization context that RunWorkerAsync
        /// captured. When the constructor ran on the WPF UI thread, the MainWindow calls in
        /// StartAction therefore run there too.
        /// </summary>
        private void BackgroundWorkerCheckLicenseAndUpdates_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            M.SendMessage(Config.gw_license.Status_Long());
            // Until now Config.gw_license is the empty licence, which the analysis refuses.
            if(commandLineAction != null) {
                StartAction(commandLineAction);
            }
        }

        private void BackgroundWorkerCheckLicenseAndUpdates_DoWork(object sender, DoWorkEventArgs e) {
            LicenseManager.ProcessLicenseInformationOnStartUp();

            if(Config.gw_license.Errors) {
                M.SendMessage("Some errors experienced during start up.");
            }

            // The build number is shown divided by 100 with two decimals, so 215 prints as 2.15.
            M.SendMessage("Garterel version " + string.Format("{0:0.00}", Convert.ToDecimal(Config.buildNumber) / 100));
            M.SendMessage(Config.line + "\n" + "This version of Garterel requires SOLIDWORKS " + Config.SW_version_target + "\n" + Config.line + "\n");

            var cu = new CheckForUpdates();
            M.SendMessage(cu.PerformUpdateCheck());

        }

        /// <summary>
        /// Appends to Config.assignmentTypes, so each call adds all four entries again; allTypes
        /// and stlfiles get no entry.
        /// </summary>
        private void SetupAssignmenttypes() {
            Config.assignmentTypes.Add(new AssignmentType("SOLIDWORKS files in root folder", AssignmentTypes_e.swFile));
            Config.assignmentTypes.Add(new AssignmentType("Folders in root folder containing SOLIDWORKS files ", AssignmentTypes_e.folders));
            Config.assignmentTypes.Add(new AssignmentType("Zip files in root folder containing SOLIDWORKS files", AssignmentTypes_e.zippedfolders));
            Config.assignmentTypes.Add(new AssignmentType("Specific files specified in 'Individual Files' Window", AssignmentTypes_e.specificFilesGiven));

        }

        /// <summary>
        /// Both folders use Config.dataFolderName, one under the user's roaming AppData and one
        /// under machine-wide ProgramData. A failed creation is reported and not rethrown, and the
        /// database and output-name paths are still set under the per-user folder.
        /// </summary>
        public static void CreateDataFoldersAndPathes() {


            string appFolderPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), Config.dataFolderName);
            string programFolderPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), Config.dataFolderName);

            Config.programDataFolderPath = programFolderPath;
            Config.appDataFolderPath = appFolderPath;

            if(!Directory.Exists(appFolderPath)) {
                try {
                    Directory.CreateDirectory(appFolderPath);
                } catch(Exception exc) {
                    ErrorReporting.ReportError(exc);
                }
            }

            if(!Directory.Exists(programFolderPath)) {
                try {
                    Directory.CreateDirectory(programFolderPath);
                } catch(Exception exc) {
                    ErrorReporting.ReportError(exc);
                }
            }
            Config.pathToDB = Path.Combine(Config.appDataFolderPath, Config.DBfileName);

            Config.pathToListOfOutFileNames = Path.Combine(Config.appDataFolderPath, Config.listOfOutputFileNamesFile);


        }



        public void Dispose() {
            backgroundWorkerCheckLicenseAndUpdates.CancelAsync();
            backgroundWorkerCheckLicenseAndUpdates.Dispose();
        }
    }
}
