/*
 * Holds the program's global settings as static fields that other code reads and writes directly:
 * data folder and database paths, output file names, grading and comparison options, and which
 * plagiarism checks run. At startup CreateDataFolderAndPathes fills in the folder and database
 * paths. UpdateOutputFileNames then builds output names from those paths and rootPath.
 * Constructing Configuration appends the assignment-type and unit choices to static lists, so each
 * construction adds another full set of entries. ConfigurationSaveable mirrors a subset of the
 * static settings as instance fields so XmlSerializer can write them to a file and read them back
 * into Configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;



namespace SolidWorksBatchGUI
{
    /// <summary>
    /// Nearly all members are static and shared program-wide; only debugging, release and
    /// secretkey2 belong to an instance.
    /// </summary>
    public class Configuration
    {
        public static string buildNumber = "318";
        public static string SW_version_target = "2019"; //Minimum SW version target
        public bool debugging;
        
        //Database Stuff

        public static string dataFolderName = "SWGrader";
        public static string programDataFolderPath = "set later during start up";//updated during applicationform load
        internal static License GWLicense = new License();
        public static string appDataFolderPath = "set later during start up";//updated during applicationform load
        /// <summary>
        /// Replaced by CreateDataFolderAndPathes with a path inside appDataFolderPath.
        /// </summary>
        public static string pathToDB = "set later";
        /// <summary>
        /// Replaced by CreateDataFolderAndPathes with appDataFolderPath combined with
        /// listOfOutputFileNamesFile.
        /// </summary>
        internal static string pathToListOfOutFileNames = "set later.";
        static string listOfOutputFileNamesFile = "names.dat";
        public static string DBfileName = "GarterelDB.sqlite";
        public static int DBschemaNumber= 12; //must match what the dbhelper will create if it recreates the database.
        public static int DBschemaNumberOfCreateFromNothing= 8;

        public static bool CheckIfLate = false;
        /// <summary>
        /// DateTime.Now is evaluated once, when the static fields initialize, so the default is the
        /// time the program first touched this class.
        /// </summary>
        public static DateTime AssignmentDueDateForLateCheck = DateTime.Now;
        public static double LatePenaltyPercentage = 25;

        /// <summary>
        /// Filled by the Configuration constructor, not by this initializer.
        /// </summary>
        public static List<AssignmentType> assignmentTypes = new List<AssignmentType>();



        //Analysis Stuff
        public static bool debugMode = false;

        //Used to write data to...get this from user in GUI.
        public static string outFile = $"{System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)}{Path.DirectorySeparatorChar}output.csv";

        public bool release = true;
        public const string secretkey1 = "SECRET_KEY_PART_1_PLACEHOLDER";
        public readonly string secretkey2 = "SECRET_KEY_PART_2_PLACEHOLDER";
        public static string secretkey3 = "SECRET_KEY_PART_3_PLACEHOLDER";
        public static string secretkeycombined = "";

        public static bool preAnalysisStage = true;
        public static int comparisonMode = 2;// 1= point to assembly centroid. 2=angle bin test.
        public static int comparison2NumPoints = 10000;
        //
        //comparison mode 2 values
        //
        public static int numberOfBinsForRndPointtoCentroidCompare = 100;//should be same as num angle bins probably also needs to be an even number
        public static double maxBinMultiplierMethod2 = 1.0;



        //other test variables
        public const bool doScaleAnalysis = false;//this is hard coded off for now as dont want to use at all at this point. turn to true to reenable.
        public const bool TestingdoSaveSTLInCenterOfMassCoordinateSystem = true;
        public const bool Test_Theta_Angle_D1_Analysis = false;

        //constants for binning of data for 'compare mode 2'
        public const double maxAngle = 2 * Math.PI; //360
        public const int num_angle_bins = 360; // can be anything
        /// <summary>
        /// With maxAngle of 2π and 360 bins this is about 0.017453 radians. Being const, it is
        /// fixed at compile time from the two constants above.
        /// </summary>
        public const double angle_bin_increment = maxAngle / num_angle_bins; // this is 1 degree increments if num_angle_bins = 360 and maxAngle =2PI
        public const bool exportAngleData = false;



        public static string GradesOutputFile1;
        public static string GradesOutputFileCombined2;

        public static string MailMergeCompatibleGradesFile;

        public static string combinedOutputFiles;

        //debugging
        internal const bool ExportMeanDistanceAnalysis = false;

        //statistical tests
        internal const bool doKolmogorovSmirnovTest = false;
        /// <summary>
        /// Null until UpdateOutputFileNames assigns it, which chooses rootPath or appDataFolderPath
        /// depending on ExportCSVFiles.
        /// </summary>
        public static string CheatingAnaysisOutFile { get; set; }
        // The App.config setting targetServer overrides the product's web site.
        public static string targetServer = System.Configuration.ConfigurationManager.AppSettings["targetServer"] ?? "https://vendor.example";

        // Plagiarism/Cheating Testing
        public static bool checkInconsistentSavedByName = false;//case insensitive compare student's email address (up to @) to the savedby name
        public static bool checkDuplicateSavedByNameDifferentStudents = false;//like a checksum for piracy. any savedby name occuring for different emails gets flagged
        public static bool checkDuplicateCreationDate = true;//any creation date occuring for different students gets flagged
        public static bool checkCreationDateLessThan2STDEV = false;//any outliers are flagged as cheaters: less robust to one slow student early in the derivation
        public static bool checkCreationDateLessThanSpecifiedValue = true;//robust because early time is obvious cheating
        /// <summary>
        /// Evaluated once at static initialization as 90 days before that moment, so a long-running
        /// session keeps the cutoff it started with.
        /// </summary>
        public static DateTime oldestAllowedCreationDate = DateTime.Now.Subtract(new TimeSpan(90, 0, 0, 0));


        public static bool usedocumentUnits { get; set; }
        public static List<Units> unitsToUse = new List<Units>();

        /// <summary>
        /// BindingList raises list-change notifications, so replacing the list through this setter
        /// gives bound controls a different instance to track.
        /// </summary>
        internal static BindingList<SqliteEF.RubricItemJoinFile> RubricItemsCombined
        {
            get { return rubricItemsCombined; }
            set { rubricItemsCombined = value; }
        }

        private static  BindingList<SqliteEF.RubricItemJoinFile> rubricItemsCombined = new BindingList<SqliteEF.RubricItemJoinFile>();//these are all of the possible rubric items to check against
        public static List<SqliteEF.RubricItemJoinFile> rubricItemsToDelete = new List<SqliteEF.RubricItemJoinFile>();

        public static bool autoLanuchMailMerge = false;

        public static assigmentUnits_e selectedUnitsType = assigmentUnits_e.documentUnits;
        public static assignmentTypes_e selectedAssignmentType=assignmentTypes_e.swFile;// folders;
        public static string rootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
        /// <summary>
        /// The default "_" is replaced by SetUserNameIdentifiersToLastDataCollection or by
        /// LoadConfiguration.
        /// </summary>
        public static string[] beginninguserNameSeperatorArray = new string[] { "_" };
        public static string[] endinguserNameSeperatorArray = new string[] { "_" };

        public static bool doGradePartsFiles = true;
        public static bool doGradeAssemblyFiles = true;
        public static bool doGradeDrawingFiles = true;

        public static bool SavePartFilesAsStL = false;
        public static bool takeScreenShot = false;
        public static bool saveExportedFormatInRootFolder = false;
        public static bool ExportFeatureData = true;
        public static bool KeepSingleUsersFilesOpen = true;
        public static bool DoFileComparision = true;

        public static List<string> filesToIndividuallyAnalyze = new List<string>();
        public static List<string> filesToCompareAgainsts = new List<string>();

        public static bool closeGarterelWhenAnalysisFinished = false;

        internal static bool IncludeStudentEmailFirstLastNameInRubric = true;
        internal static bool ExportCSVFiles = false;

        /// <summary>
        /// Appends the four assignment-type choices and the five unit choices to static lists. A
        /// second construction therefore doubles both lists.
        /// </summary>
        public Configuration()
        {
            assignmentTypes.Add(new AssignmentType("SOLIDWORKS files in root folder", assignmentTypes_e.swFile));
            assignmentTypes.Add(new AssignmentType("Folders in root folder containing SOLIDWORKS files ", assignmentTypes_e.folders));
            assignmentTypes.Add(new AssignmentType("Zip files in root folder containing SOLIDWORKS files", assignmentTypes_e.zippedfolders));
            assignmentTypes.Add(new AssignmentType("Specific files specified on 'Individual Files' tab", assignmentTypes_e.specificFilesGiven));
            secretkeycombined = secretkey1 + secretkey2 + secretkey3;
            unitsToUse.Add(new Units("Use Document Units", assigmentUnits_e.documentUnits));
            unitsToUse.Add(new Units("MKS", assigmentUnits_e.MKS));
            unitsToUse.Add(new Units("CGS", assigmentUnits_e.CGS));
            unitsToUse.Add(new Units("MMGS", assigmentUnits_e.MMGS));
            unitsToUse.Add(new Units("IPS", assigmentUnits_e.IPS));


            // usedocumentUnits starts false even though documentUnits is the default
            // selectedUnitsType; the two are kept separately.
            usedocumentUnits = false;
        }

        /// <summary>
        /// Method to be run after creating DB
        /// Tells where to write output
        /// </summary>
        internal static void WriteOutFileNamesToAppDataFile()
        {
            // pathToListOfOutFileNames must first be set by CreateDataFolderAndPathes; before that
            // it holds a placeholder that StreamWriter would treat as a relative file name. The
            // file is replaced on each call, and a path that is still null is written as an empty
            // line.
            using (StreamWriter sw = new StreamWriter(pathToListOfOutFileNames))
            {
                //big output
                sw.WriteLine(outFile);
                

                //Cheating File
                sw.WriteLine(CheatingAnaysisOutFile);

                sw.WriteLine(CheatingAnaysisOutFile);

                sw.WriteLine(GradesOutputFile1);

                //Grades File 2
                sw.WriteLine(GradesOutputFileCombined2);

                sw.WriteLine(MailMergeCompatibleGradesFile);
                //write Mail Merge file (grades3)
            }
        }

        /// <summary>
        /// Both folders end with dataFolderName. The per-user ApplicationData copy becomes
        /// appDataFolderPath and holds the database and the names file. The CommonApplicationData
        /// copy becomes programDataFolderPath.
        /// </summary>
        internal static void CreateDataFolderAndPathes()
        {
            string localprogramDataFolderPath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), dataFolderName);
            string programCommonAppDataFolderPath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), dataFolderName);
            programDataFolderPath = programCommonAppDataFolderPath;
            appDataFolderPath = localprogramDataFolderPath;
            if (!Directory.Exists(localprogramDataFolderPath))
            {
                // appDataFolderPath was just set to localprogramDataFolderPath, so this creates
                // the folder that was checked.
                Directory.CreateDirectory(appDataFolderPath);
            }
            if (!Directory.Exists(programCommonAppDataFolderPath))
            {
                // Any error creating the shared folder is ignored, so programDataFolderPath can
                // name a folder that does not exist.
                try
                {
                    Directory.CreateDirectory(programCommonAppDataFolderPath);
                }
                catch
                {
                }
            }
            // pathToDB and pathToListOfOutFileNames depend on appDataFolderPath, so they are set
            // only after it.
            pathToDB = Path.Combine(appDataFolderPath, DBfileName);

            pathToListOfOutFileNames = Path.Combine(appDataFolderPath, listOfOutputFileNamesFile);
        }

        /// <summary>
        /// Builds output names from the current time and rootPath. The xlsx workbook always goes to
        /// rootPath and is given a free name. The CSV files go to rootPath with the timestamp, or
        /// to fixed names in appDataFolderPath, depending on ExportCSVFiles.
        /// </summary>
        internal static void UpdateOutputFileNames()
        {
            DateTime dateTime = DateTime.Now;
            // The format has minute resolution with no zero padding; a run at 9:05 gives "_9_5",
            // so two runs in the same minute produce the same stamp.
            string fileNameDateFormat = "yyyy_M_d_H_m";
            String stringDate = dateTime.ToString(fileNameDateFormat);
            combinedOutputFiles = $"{rootPath}{System.IO.Path.DirectorySeparatorChar}data_GARTEREL_{stringDate}.xlsx";
            bool fileExists = File.Exists(combinedOutputFiles);
            int count = 1;
            // Appends a counter until the name is free. For example, if both the plain name and
            // "_1" exist, count 1 finds "_1" taken, count 2 finds "_2" free, and the loop stops on
            // "_2".
            while (fileExists)
            {
                combinedOutputFiles = $"{rootPath}{System.IO.Path.DirectorySeparatorChar}data_GARTEREL_{stringDate}_{count}.xlsx";
                fileExists = File.Exists(combinedOutputFiles);
                count++;
            }
            // The mail-merge name gets no counter, so a second run in the same minute reuses it.
            // It is always placed in rootPath, whatever ExportCSVFiles says.
            MailMergeCompatibleGradesFile = $"{rootPath}{System.IO.Path.DirectorySeparatorChar}grades3_mailmerge_GARTEREL_{stringDate}.csv";
            if (ExportCSVFiles == true)
            {
                outFile = $"{rootPath}{System.IO.Path.DirectorySeparatorChar}output_GARTEREL_{stringDate}.csv";
                CheatingAnaysisOutFile = $"{rootPath}{System.IO.Path.DirectorySeparatorChar}analysis_GARTEREL_{stringDate}.csv";
                GradesOutputFile1 = $"{rootPath}{System.IO.Path.DirectorySeparatorChar}grades1Files_GARTEREL_{stringDate}.csv";
                GradesOutputFileCombined2 = $"{rootPath}{System.IO.Path.DirectorySeparatorChar}grades2Assignment_GARTEREL_{stringDate}.csv";
            }
            else
            {
                //this changes output to appdata, but only for the csv files.
                outFile = $"{appDataFolderPath}{System.IO.Path.DirectorySeparatorChar}output.csv";
                // These fixed names are reused on every run; deleting them below means each run
                // starts without leftover rows. This branch relies on appDataFolderPath being set
                // by CreateDataFolderAndPathes.
                CheatingAnaysisOutFile = $"{appDataFolderPath}{System.IO.Path.DirectorySeparatorChar}analysis.csv";
                GradesOutputFile1 = $"{appDataFolderPath}{System.IO.Path.DirectorySeparatorChar}grades1.csv";
                GradesOutputFileCombined2 = $"{appDataFolderPath}{System.IO.Path.DirectorySeparatorChar}grades2.csv";
                //delete intermediatery files if they exist.
                if (File.Exists(outFile))
                {
                    File.Delete(outFile);
                }
                if (File.Exists(CheatingAnaysisOutFile))
                {
                    File.Delete(CheatingAnaysisOutFile);
                }
                if (File.Exists(GradesOutputFile1))
                {
                    File.Delete(GradesOutputFile1);
                }
                if (File.Exists(GradesOutputFileCombined2))
                {
                    File.Delete(GradesOutputFileCombined2);
                }
            }
        }
        /// <summary>
        /// Restores the user-name separators from the first entry returned by
        /// GetRecentDataCollection. A null or empty result leaves the current arrays unchanged.
        /// </summary>
        internal static void SetUserNameIdentifiersToLastDataCollection()
        {
            //set the userNameIdentifiers to previous values
            List<SqliteEF.DataCollection> data = SqliteEF.DbHelperEF.GetRecentDataCollection();
            if (data != null)
            {
                SqliteEF.DataCollection recentData = data.FirstOrDefault();
                if (recentData != null)
                {
                    // Each stored identifier becomes a one-element array, so only that single
                    // separator string is used afterwards.
                    string[] hackyDashFix = { recentData.BeginningUserNameIdentifier };
                    beginninguserNameSeperatorArray = hackyDashFix;
                    string[] hackyDashFix2 = { recentData.EndingUserNameIdentifier };
                    endinguserNameSeperatorArray = hackyDashFix2;
                }
            }
        }
    }
    /// <summary>
    /// XmlSerializer writes only public fields and properties, which is why these settings are
    /// public instance fields. Because the deserializer constructs the object first, any element
    /// missing from a saved file keeps the default shown here.
    /// </summary>
    public class ConfigurationSaveable
    {
        public string rootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
        public string[] beginninguserNameSeperatorArray = new string[] { "_" };
        public string[] endinguserNameSeperatorArray = new string[] { "_" };

        public bool doGradePartsFiles = true;
        public bool doGradeAssemblyFiles = true;
        public bool doGradeDrawingFiles = true;

        public bool usedocumentUnits;

        public assignmentTypes_e selectedAssignmentType =assignmentTypes_e.swFile;// folders;

        public bool SavePartFilesAsStL = false;
        public bool takeScreenShot = false;
        public bool saveExportedFormatInRootFolder = false;
        public bool AnalyzeFeatures = false;
        public bool ExportFeatureData = false;
        public bool KeepSingleUsersFilesOpen = true;
        public bool DoFileComparision = false;
        public List<string> filesToIndividuallyAnalyze = new List<string>();
        public List<string> filesToCompareAgainsts = new List<string>();

        public bool closeGarterelWhenAnalysisFinished = false;

        /// <summary>
        /// Copies the current static settings into this instance and then serializes it. Returns a
        /// status message rather than throwing, so the caller can show a failure.
        /// </summary>
        public string SaveConfiguration(string filepath)
        {
            
            // Only the fields copied here round-trip through the file. Settings such as
            // selectedUnitsType, the plagiarism-check flags and the output paths are not saved.
            usedocumentUnits = Configuration.usedocumentUnits;
            selectedAssignmentType = Configuration.selectedAssignmentType;

            rootPath = Configuration.rootPath;
            beginninguserNameSeperatorArray = Configuration.beginninguserNameSeperatorArray;
            endinguserNameSeperatorArray = Configuration.endinguserNameSeperatorArray;
            doGradePartsFiles = Configuration.doGradePartsFiles;
            doGradeAssemblyFiles = Configuration.doGradeAssemblyFiles;
            doGradeDrawingFiles = Configuration.doGradeDrawingFiles;

           SavePartFilesAsStL = Configuration.SavePartFilesAsStL;
           takeScreenShot = Configuration.takeScreenShot;
           saveExportedFormatInRootFolder = Configuration.saveExportedFormatInRootFolder;
           ExportFeatureData = Configuration.ExportFeatureData;
            KeepSingleUsersFilesOpen = Configuration.KeepSingleUsersFilesOpen;
            DoFileComparision = Configuration.DoFileComparision;
            // Lists and arrays are assigned by reference, so until the next load this instance and
            // Configuration share the same list objects.
            filesToIndividuallyAnalyze = Configuration.filesToIndividuallyAnalyze;
            filesToCompareAgainsts = Configuration.filesToCompareAgainsts;
            closeGarterelWhenAnalysisFinished = Configuration.closeGarterelWhenAnalysisFinished;

            try
            {
                System.Xml.Serialization.XmlSerializer writer =
                    new System.Xml.Serialization.XmlSerializer(this.GetType());

                // Passing false for append replaces any existing file at filepath.
                StreamWriter file = new StreamWriter(filepath, false);

                writer.Serialize(file, this);
                file.Flush();
                file.Close();
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.ToString()+"error writing configuration to file");
                return exp.Message + "| Error writing configuration file";
            }
            return "Saved configuration";
        }
        /// <summary>
        /// Reads the XML into a new instance, copies its fields into the static Configuration, and
        /// then refreshes the main form. Any exception, including a missing file or invalid XML, is
        /// turned into the returned message.
        /// </summary>
        public static string LoadConfiguration(string filepath)
        {
            string returnMessage = "";
            try
            {
                ConfigurationSaveable tc = new ConfigurationSaveable();
                
                System.Xml.Serialization.XmlSerializer reader =
                    new System.Xml.Serialization.XmlSerializer(typeof(ConfigurationSaveable));

                // The reader is closed even if Deserialize throws, so the file is not left locked.
                using (StreamReader file = new StreamReader(filepath))
                {
                    tc = (ConfigurationSaveable)reader.Deserialize(file);
                }
                // The static settings change only after Deserialize succeeds, so a file that fails
                // to parse leaves the current configuration as it was.
                Configuration.usedocumentUnits = tc.usedocumentUnits;
                Configuration.selectedAssignmentType = tc.selectedAssignmentType;
                Configuration.rootPath = tc.rootPath;
                Configuration.beginninguserNameSeperatorArray = tc.beginninguserNameSeperatorArray;
                Configuration.endinguserNameSeperatorArray = tc.endinguserNameSeperatorArray;
                Configuration.doGradePartsFiles = tc.doGradePartsFiles;
                Configuration.doGradeAssemblyFiles = tc.doGradeAssemblyFiles;
                Configuration.doGradeDrawingFiles = tc.doGradeDrawingFiles;
                 Configuration.SavePartFilesAsStL = tc.SavePartFilesAsStL;
                 Configuration.takeScreenShot = tc.takeScreenShot;
                 Configuration.saveExportedFormatInRootFolder = tc.saveExportedFormatInRootFolder;
                 Configuration.ExportFeatureData = tc.ExportFeatureData;
                 Configuration.KeepSingleUsersFilesOpen = tc.KeepSingleUsersFilesOpen;
                 Configuration.DoFileComparision = tc.DoFileComparision;
                Configuration.filesToIndividuallyAnalyze = tc.filesToIndividuallyAnalyze;
                Configuration.filesToCompareAgainsts = tc.filesToCompareAgainsts;
                Configuration.closeGarterelWhenAnalysisFinished  = tc.closeGarterelWhenAnalysisFinished;
                returnMessage = "Read Configuration Successful";
                // This runs after every field is copied, so the form shows the loaded values.
                // MainForm.formMain must exist by now. If this call throws, the settings are
                // already applied but an error message is returned.
                MainForm.formMain.UpdateGUIwithCurrentSettings(Configuration.rootPath);

            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.ToString()+"| Error Reading Configuration File");
                returnMessage = exp.Message + "| Error Reading Configuration File. Check that all xml fields are valid.";
            }
            return returnMessage;
        }
    }
}
