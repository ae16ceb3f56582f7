/*
 * Holds the program's settings as static state shared across the application: output file
 * locations, analysis and cheating-check options, database names, licence data and sign-in tokens.
 * UpdateOutputFileNames builds every output path from RootPath and the current time to the minute.
 * WriteOutFileNamesToAppDataFile then records those paths in the file at pathToListOfOutFileNames,
 * so RootPath, appDataFolderPath and pathToListOfOutFileNames need to be set first, or paths are
 * built from the placeholder texts. Setting RootPath raises UpdateRootPath. At start-up,
 * SetConfigurationsToLastDataCollection restores the username-extraction settings from the
 * database, and the JSON methods write the static properties through
 * StaticPropertyContractResolver.
 */
using Renvolin.Data;
using Renvolin.Database;
using Renvolin.Helper_Classes;
using Renvolin.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Reflection;
using System.Windows;
using static System.Net.Mime.MediaTypeNames;

namespace Renvolin.ConfigurationNS
{
    /// <summary>
    /// This class is used as the global config for the program
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Signature of the UpdateRootPath event; the StringArgs carries the new root path as its
        /// message.
        /// </summary>
        public delegate void UpdateString(object sender, StringArgs e);

        public static string buildNumber = "434";

        public static string SW_version_target = "2023";

        public static bool debugging = false;

        public static bool release = true;

        public static bool CorrectVersionOfSWExists { get; internal set; } = true;

        public static int newestGWVersionAvailable = -1;

        /// <summary>
        /// Base address of the web services (licence, updates, the web site's API): the appSettings
        /// key targetServer of the program's .config file, else the product's own address.
        /// </summary>
        public static string targetServer = System.Configuration.ConfigurationManager.AppSettings["targetServer"] ?? "https://contoso-software.example";

        /// <summary>
        /// Address of the signed-in Google user's profile (email, names): the appSettings key
        /// googleUserInfoAddress of the program's .config file, else Google's own address.
        /// </summary>
        public static string googleUserInfoAddress = System.Configuration.ConfigurationManager.AppSettings["googleUserInfoAddress"] ?? "https://openidconnect.googleapis.com/v1/userinfo";

        /// <summary>
        /// Unit tests access to test files stored on a non-version controlled
        /// github repo
        /// </summary>
        public const string unitTestBasePath = @"C:\Users\user\git\renvolin_tests\";

        /// <summary>
        /// Separator that LicenseV2.Status_Long puts above and below its text.
        /// </summary>
        public static readonly string line = "---------------------------------------------------------------------------------";

        /// <summary>
        /// Only instance of Config, and the object that WriteJsonConfigToDeskTop serialises. Config
        /// declares no instance members, so the JSON gets its content only from the public static
        /// properties that StaticPropertyContractResolver adds. Public static fields such as
        /// buildNumber are therefore not written.
        /// </summary>
        public static Config config = new Config();

        public static bool userClickedDataCollectionManager = false;

        public static List<AssignmentType> assignmentTypes = new List<AssignmentType>();

        /// <summary>
        /// Placeholder text until start-up assigns the real folder; a path built from it before
        /// then would contain these words.
        /// </summary>
        public static string programDataFolderPath = "set later during start up";

        public static string appDataFolderPath = "set later during start up";

        /// <summary>
        /// Destination of WriteOutFileNamesToAppDataFile; the StreamWriter there opens it directly,
        /// so the value must be a usable file path before that call.
        /// </summary>
        internal static string pathToListOfOutFileNames = "set later.";

        internal static string listOfOutputFileNamesFile = "names.dat";

        public static string dataFolderName = "SWGrader";

        /// <summary>
        /// This is the leading output file with all the information
        /// </summary>
        public static string outFile = "set later";

        /// <summary>
        /// A summary CSV file with each file name with 
        /// the general info about the file, feature number etc
        /// </summary>
        public static string summaryCSVfile = "set latter";

        /// <summary>
        /// Set by GenerateFullFilePathForCSVFiles, either to a timestamped file in RootPath or to a
        /// fixed analysis.csv in the app-data folder.
        /// </summary>
        public static string CheatingAnaysisOutFile { get; set; }

        /// <summary>
        /// File for collected grades in Excel
        /// </summary>
        public static string GradesOutputFile1;

        /// <summary>
        /// This is a file for assignment data in Excel when "combine files" is 
        /// checked in the settings form
        /// </summary>
        public static string GradesOutputFileCombined2_CSV;

        /// <summary>
        /// File for collected grades packaged so it works for the mail merge mode.
        /// </summary>
        public static string MailMergeCompatibleGradesFile_CSV;

        /// <summary>
        /// This is one of the sheets in the excel file.  The assignment sheet
        /// collects data from all the different parts files in the assignment,
        /// allowing the user to see which features were missing from the part,
        /// motion, PETs, topology, and dimension deviations from the master part.
        /// </summary>
        public static string combinedOutputFiles_Excel;

        /// <summary>
        /// MS Word output file for mail merge.
        /// </summary>
        public static string mailMergeWordDocxFilePath = "set later";

        public static string DBfileName = "GarterelDB.sqlite";

        public static string pathToDB = "set later";

        public static int DBschemaNumber = 22;

        public static int DBschemaNumberOfCreateFromNothing = 13;

        /// <summary>
        /// Licence in effect for the run. LicenseManager.ProcessLicenseInformationOnStartUp
        /// replaces it, and UpdateLicenseFile replaces it when called with set_as_config_license
        /// true. If start-up fails, this default instance remains, with key "trial" and an end date
        /// in the past.
        /// </summary>
        internal static LicenseV2 gw_license = new LicenseV2();

        public const string secretkey1 = "SECRET_KEY_1_PLACEHOLDER";

        readonly public static string secretkey2 = "SECRET_KEY_2_PLACEHOLDER";

        public static string secretkey3 = "SECRET_KEY_3_PLACEHOLDER";


        /// <summary>
        /// Sent as the secretkey form field in both requests made by LicenseServerCheckr.
        /// </summary>
        public static string secretkeycombined = "";

        private static bool checkIfLate = false;

        /// <summary>
        /// Initialised to the moment the type is first used, so the default due date is the
        /// program's start time until the user sets one.
        /// </summary>
        private static DateTime assignmentDueDateForLateCheck = DateTime.Now;

        private static double latePenaltyPercentage = 25.0;

        public static ConfigurationOptions_e selectedConfigurationOption = ConfigurationOptions_e.ignoreUseCurrentConfig;

        public static string ConfigurationNameToUse = "";

        public static int comparison2NumPoints = 10000;

        public static int numberOfBinsForRndPointtoCentroidCompare = 100;

        public static double maxBinMultiplierMethod2 = 1f; //Scale analysis

        public const bool doScaleAnalysis = false;

        public const bool TestingdoSaveSTLInCenterOfMassCoordinateSystem = true;

        public const bool Test_Theta_Angle_D1_Analysis = false;

        public const double maxAngle = 2 * Math.PI;

        public const int num_angle_bins = 360;

        /// <summary>
        /// One bin's width in radians: 2π spread over 360 bins gives about 0.01745, one degree per
        /// bin.
        /// </summary>
        public const double angle_bin_increment = maxAngle / num_angle_bins;

        public const bool exportAngleData = false;

        private static bool checkInconsistentSavedByName = false;

        /// <summary>
        /// This looks to see if  the same name is on different students's files
        /// </summary>
        private static bool checkDuplicateSavedByNameDifferentStudents = false;

        private static bool checkDuplicateCreationDate = true;

        private static BindingList<RubricItemJoinFile> rubricItemsCombined = new BindingList<RubricItemJoinFile>();

        public static List<RubricItemJoinFile> rubricItemsToDelete = new List<RubricItemJoinFile>();


        private static bool checkCreationDateLessThan2STDEV = false;

        private static bool checkCreationDateLessThanSpecifiedValue = true;

        /// <summary>
        /// Computed once, when the type is initialised, as 90 days before that moment, so the
        /// default limit moves with each run of the program.
        /// </summary>
        private static DateTime oldestAllowedCreationDate = DateTime.Now.Subtract(TimeSpan.FromDays(90));

        private static bool checkTimeSpentEditingLessThan2STDEV = false;

        private static bool checkEditTimeShorterThanSpecifiedValue = true;
        private static double editTimeMinValueAllowed = 10;

       

        private static bool doIgnoreSuppressedFeatures = true;

        private static bool useMailMergeMSWordAndOutlook = true;

        private static AssignmentTypes_e selectedAssignmentType = AssignmentTypes_e.swFile;

        /// <summary>
        /// Both identifiers default to an underscore; SetConfigurationsToLastDataCollection
        /// overwrites them with the values saved in the most recent data collection.
        /// </summary>
        private static string usernameBeginIdentifier = "_";

        private static string usernameEndIdentifier = "_";

        private static bool doGradePartsFiles = true;

        private static bool doGradeAssemblyFiles = true;

        private static bool doGradeDrawingFiles = true;

        public static bool SavePartFilesAsStL = false;

        private static bool takeScreenShot = false;

        public static bool saveExportedFormatInRootFolder = true;

        private static bool useRegularExpression = false;
        /// <summary>
        /// Default pattern: it matches from the start of the text up to the first underscore, and
        /// the lookahead leaves the underscore out. For "abc_part1" the match is "abc"; a name with
        /// no underscore gives no match.
        /// </summary>
        private static string regularExpressionSyntax = "^[^_]+(?=_)";

        /// <summary>
        /// Files that should be punted out of the 
        /// analysis run and analyzed individually
        /// </summary>
        public static List<string> filesToIndividuallyAnalyze = new List<string>();

        private static bool exportFeatureData = true;

        private static bool keepSingleUsersFilesOpen = true;

        private static bool exportCSVFiles = false;

        private static bool onlyShowFeaturesAfterOriginInOutputFiles = true;

        public static bool closeGarterelWhenAnalysisFinished = false;

        private static bool s_useGarterelDotComMailMerge = false;

        /// <summary>
        /// Raised only by the RootPath setter, with the string "Config" as sender rather than an
        /// object instance.
        /// </summary>
        public static event UpdateString? UpdateRootPath;
        /// <summary>
        /// The setter swaps the list object itself, so code still holding the previous BindingList
        /// keeps seeing the old contents.
        /// </summary>
        internal static BindingList<RubricItemJoinFile> RubricItemsCombined
        {
            get
            {
                return rubricItemsCombined;
            }
            set
            {
                rubricItemsCombined = value;
            }
        }

        internal const bool ExportMeanDistanceAnalysis = false;
        private static string rootPath;

        /// <summary>
        /// Every assignment, including one with the same value, stores the path and then raises
        /// UpdateRootPath.
        /// </summary>
        public static string RootPath
        {
            get { return rootPath; }
            set
            {
                // Stored before the event is raised, so handlers that read Config.RootPath already
                // see the new value.
                rootPath = value;
                UpdateRootPath?.Invoke("Config", new StringArgs(rootPath));
            }
        }

        public static string UsernameBeginIdentifier
        {
            get
            {
                return usernameBeginIdentifier;
            }
            set
            {
                usernameBeginIdentifier = value;
            }
        }

        public static string UsernameEndIdentifier
        {
            get
            {
                return usernameEndIdentifier;
            }
            set
            {
                usernameEndIdentifier = value;
            }
        }

        public static bool UseRegularExpression
        {
            get
            {
                return useRegularExpression;
            }
            set
            {
                useRegularExpression = value;
            }
        }

        public static string RegularExpressionSyntax
        {
            get
            {
                return regularExpressionSyntax;
            }
            set
            {
                regularExpressionSyntax = value;
            }
        }

        public static bool DoGradePartsFiles
        {
            get
            {
                return doGradePartsFiles;
            }
            set
            {
                doGradePartsFiles = value;
            }
        }

        public static bool DoGradeAssemblyFiles
        {
            get
            {
                return doGradeAssemblyFiles;
            }
            set
            {
                doGradeAssemblyFiles = value;
            }
        }

        public static bool DoGradeDrawingFiles
        {
            get
            {
                return doGradeDrawingFiles;
            }
            set
            {
                doGradeDrawingFiles = value;
            }
        }


        public static bool CheckIfLate
        {
            get
            {
                return checkIfLate;
            }
            set
            {
                checkIfLate = value;
            }
        }

        public static DateTime AssignmentDueDateForLateCheck
        {
            get
            {
                return assignmentDueDateForLateCheck;
            }
            set
            {
                assignmentDueDateForLateCheck = value;
            }
        }

        public static bool UseMailMergeMSWordandOutlook
        {
            get
            {
                return useMailMergeMSWordAndOutlook;
            }
            set
            {
                useMailMergeMSWordAndOutlook = value;
            }
        }

        public static bool CheckInconsistentSavedByName
        {
            get
            {
                return checkInconsistentSavedByName;
            }
            set
            {
                checkInconsistentSavedByName = value;
            }
        }

        public static bool CheckDuplicateSavedByNameDifferentStudents
        {
            get
            {
                return checkDuplicateSavedByNameDifferentStudents;
            }
            set
            {
                checkDuplicateSavedByNameDifferentStudents = value;
            }
        }

        public static bool CheckDuplicateCreationDate
        {
            get
            {
                return checkDuplicateCreationDate;
            }
            set
            {
                checkDuplicateCreationDate = value;
            }
        }

        public static bool CheckCreationDateLessThan2STDEV
        {
            get
            {
                return checkCreationDateLessThan2STDEV;
            }
            set
            {
                checkCreationDateLessThan2STDEV = value;
            }
        }

        public static bool CheckCreationDateLessThanSpecifiedValue
        {
            get
            {
                return checkCreationDateLessThanSpecifiedValue;
            }
            set
            {
                checkCreationDateLessThanSpecifiedValue = value;
            }
        }

        public static DateTime OldestAllowedCreationDate
        {
            get
            {
                return oldestAllowedCreationDate;
            }
            set
            {
                oldestAllowedCreationDate = value;
            }
        }

        public static bool KeepSingleUsersFilesOpen
        {
            get
            {
                return keepSingleUsersFilesOpen;
            }
            set
            {
                keepSingleUsersFilesOpen = value;
            }
        }

        public static bool ExportFeatureData
        {
            get
            {
                return exportFeatureData;
            }
            set
            {
                exportFeatureData = value;
            }
        }
        public static bool OnlyShowFeaturesAfterOriginInOutputFiles
        {
            get
            {
                return onlyShowFeaturesAfterOriginInOutputFiles;
            }
            set
            {
                onlyShowFeaturesAfterOriginInOutputFiles = value;
            }
        }

        public static bool ExportCSVFiles
        {
            get
            {
                return exportCSVFiles;
            }
            set
            {
                exportCSVFiles = value;
            }
        }

        /// <summary>
        /// Percentage late penalty to assign
        /// </summary>
        public static double LatePenaltyPercentage
        {
            get
            {
                return latePenaltyPercentage;
            }
            set
            {
                latePenaltyPercentage = value;
            }
        }

        public static bool DoIgnoreSuppressedFeatures
        {
            get
            {
                return doIgnoreSuppressedFeatures;
            }
            set
            {
                doIgnoreSuppressedFeatures = value;
            }
        }
        
        public static bool TakeScreenShot
        {
            get
            {
                return takeScreenShot;
            }
            set
            {
                takeScreenShot = value;
            }
        }

        public static AssignmentTypes_e SelectedAssignmentType
        {
            get
            {
                return selectedAssignmentType;
            }
            set
            {
                selectedAssignmentType = value;
            }
        }

        public static bool CheckTimeSpentEditingLessThan2STDEV
        {
            get
            {
                return checkTimeSpentEditingLessThan2STDEV;
            }
            set
            {
                checkTimeSpentEditingLessThan2STDEV = value;
            }
        }

        public static bool CheckEditTimeShorterThanSpecifiedValue
        {
            get
            {
                return checkEditTimeShorterThanSpecifiedValue;
            }
            set
            {
                checkEditTimeShorterThanSpecifiedValue = value;
            }
        }

        public static double EditTimeMinValueAllowed
        {
            get
            {
                return editTimeMinValueAllowed;
            }
            set
            {
                editTimeMinValueAllowed = value;
            }
        }

        public static bool UseGarterelDotComMailMerge
        {
            get
            {
                return s_useGarterelDotComMailMerge;
            }
            set
            {
                s_useGarterelDotComMailMerge = value;
            }
        }

        /// <summary>
        /// Google sign-in state is kept as plain static fields; the internal access keeps writes
        /// inside this assembly.
        /// </summary>
        internal static string google_access_token;
        internal static string id_token;
        internal static string google_authorization_code;
        internal static string refresh_token;
        internal static JObject user_info_google;
        internal static bool validated_with_garterelAPI = false;

        /// <summary>
        /// This is the file id if a file has been uploaded to the server
        /// </summary>
        internal static string GarterelDotCom_file_id_FromUpload;
        /// <summary>
        /// Public getter with an internal setter: other assemblies can read the API token but only
        /// this assembly can change it.
        /// </summary>
        public static string garterelAPI_token { get; internal set; }

        public static string google_email_address {get; internal set;}
        public static bool AutoLaunchGarterelDotComMailMerge { get; set; }

        public Config()
        {

        }

        /// <summary>
        /// Right now, Garterel keeps a running log of the 
        /// last output file names it creates. The UI the sofware
        /// shows the most recent file name it creates. 
        /// 
        /// It'd be a bad user experience if a csv file was open in 
        /// excel, and the user ran grdaderworks again,  and it 
        /// told the user it could not open the file.
        /// </summary>
        internal static void WriteOutFileNamesToAppDataFile()
        {
            // Overwrites the file on each call and writes six lines in a fixed order: output,
            // analysis, grades1, grades2, mail-merge CSV, Excel. summaryCSVfile and
            // mailMergeWordDocxFilePath are not written. A null path writes an empty line, so a
            // reader must rely on line positions, not on content.
            using (StreamWriter sw2 = new StreamWriter(pathToListOfOutFileNames))
            {
                sw2.WriteLine(Config.outFile);
                sw2.WriteLine(Config.CheatingAnaysisOutFile);
                sw2.WriteLine(Config.GradesOutputFile1);
                sw2.WriteLine(Config.GradesOutputFileCombined2_CSV);
                sw2.WriteLine(Config.MailMergeCompatibleGradesFile_CSV);
                sw2.WriteLine(Config.combinedOutputFiles_Excel);
            }


        }

        /// <summary>
        /// Recomputes every output path for a new run. The three helpers only assign the Config
        /// fields; apart from the CSV deletions, they create no files.
        /// </summary>
        internal static void UpdateOutputFileNames()
        {
            // Month, day, hour and minute are not zero-padded, so 2:05 in the afternoon ends in
            // "_14_5". Two runs in the same minute get the same stamp; the Excel and mail-merge
            // names then gain a numeric suffix, but the timestamped CSV names do not.
            string now = DateTime.Now.ToString("yyyy_M_d_H_m");
            char sep = Path.DirectorySeparatorChar;

            GenerateFullFilePathForExcelFile(now, sep);
            GenerateFullFilePathForWordMailMergeFile(now, sep);
            GenerateFullFilePathForCSVFiles(now, sep);            
        }

        /// <summary>
        /// With CSV export on, the names are timestamped and placed in RootPath. Otherwise fixed
        /// names in the app-data folder are reused, and any existing copies are deleted so that
        /// each run starts with new files.
        /// </summary>
        private static void GenerateFullFilePathForCSVFiles(string nowFormatted, char sep)
        {
            if (ExportCSVFiles)
            {
                Config.summaryCSVfile = RootPath + sep + "summary_GARTEREL_" + nowFormatted + ".csv";
                Config.outFile = RootPath + sep + "output_GARTEREL_" + nowFormatted + ".csv";
                Config.CheatingAnaysisOutFile = RootPath + sep + "analysis_GARTEREL_" + nowFormatted + ".csv";
                Config.GradesOutputFile1 = RootPath + sep + "grades1Files_GARTEREL_" + nowFormatted + ".csv";
                Config.GradesOutputFileCombined2_CSV = RootPath + sep + "grades2Assignment_GARTEREL_" + nowFormatted + ".csv";
            }
            else
            {
                Config.summaryCSVfile = Config.appDataFolderPath + sep + "summary.csv";
                Config.outFile = Config.appDataFolderPath + sep + "output.csv";
                Config.CheatingAnaysisOutFile = Config.appDataFolderPath + sep + "analysis.csv";
                Config.GradesOutputFile1 = Config.appDataFolderPath + sep + "grades1.csv";
                Config.GradesOutputFileCombined2_CSV = Config.appDataFolderPath + sep + "grades2.csv";

                List<string> files = new List<string>();
                files.Add(Config.summaryCSVfile );
                files.Add( Config.outFile  );
                files.Add(Config.CheatingAnaysisOutFile);
                files.Add(Config.GradesOutputFile1);
                files.Add(Config.GradesOutputFileCombined2_CSV);

                // File.Delete throws if a file is still open in another program, and the exception
                // leaves this method and UpdateOutputFileNames unhandled.
                foreach (string file in files)
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a file for Microsoft word to be used with mail merge.
        /// Contains subject, grade, and message 
        /// </summary>
        /// <param name="nowFormatted"></param>
        private static void GenerateFullFilePathForWordMailMergeFile(string nowFormatted, char sep)
        {
            // Tries the plain name first, then _1, _2 and so on. After the candidate ending in
            // _1000 is set, count0 becomes 1001 and the loop stops, so that name is kept even if
            // it already exists.
            int count0 = 1;
            mailMergeWordDocxFilePath = RootPath + sep + "MailMerge_Garterel" + nowFormatted + ".docx";
            while (File.Exists(mailMergeWordDocxFilePath))
            {
                mailMergeWordDocxFilePath = Config.RootPath + sep + "MailMerge_Garterel" + nowFormatted + "_" + count0 + ".docx";
                count0++;
                if (count0 > 1000)
                {
                    break;
                }
            }



            // Same numbering scheme as the Word file, with its own counter, for the mail-merge
            // grades CSV.
            int count = 1;
            Config.MailMergeCompatibleGradesFile_CSV = Config.RootPath + sep + "grades3_mailmerge_GARTEREL_" + nowFormatted + ".csv";
            while (File.Exists(Config.MailMergeCompatibleGradesFile_CSV))
            {
                Config.MailMergeCompatibleGradesFile_CSV = Config.RootPath + sep + "grades3_mailmerge_GARTEREL_" + nowFormatted + "_" + count + ".csv";
                count++;
                if (count > 1000)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Same numbering scheme for the Excel workbook: the plain name, then _1 up to _1000, and
        /// the last candidate is kept once the counter passes 1000.
        /// </summary>
        private static void GenerateFullFilePathForExcelFile(string nowFormatted, char sep)
        {
            //This is file path name for the excel and comma separated 
            Config.combinedOutputFiles_Excel = Config.RootPath + sep + "data_GARTEREL_" + nowFormatted + ".xlsx";
            int count = 1;
            while (File.Exists(Config.combinedOutputFiles_Excel))
            {
                Config.combinedOutputFiles_Excel = Config.RootPath + sep + "data_GARTEREL_" + nowFormatted + "_" + count + ".xlsx";
                count++;
                if (count > 1000)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// When Garterel first runs the most recent user name
        /// delimiter settings are restored so that the user does
        /// not need to set this with each start up.
        /// </summary>
        internal static void SetConfigurationsToLastDataCollection()
        {
            // A null list or an empty list leaves the current settings unchanged; otherwise only
            // the first record is used.
            List<DataCollection>? dataCollectionList = DBHelper.GetRecentDataCollection();

            if (dataCollectionList != null)
            {
                DataCollection? dataCollection = dataCollectionList.FirstOrDefault();

                if (dataCollection != null)
                {
                    bool doonlyShowFeaturesAfterTheOrigin = Convert.ToBoolean(dataCollection.DoOnlyShowFeaturesAfterTheOrigin);
                    bool doRegEx = Convert.ToBoolean(dataCollection.UseRegularExpressionUsernameExtraction);
                    string regExText = dataCollection.RegularExpressionSyntax;

                    // An empty or missing stored pattern falls back to the same default as
                    // regularExpressionSyntax.
                    if (regExText == null || regExText == "")
                    {
                        regExText = "^[^_]+(?=_)";
                    }

                    // Copied as stored, so a null identifier in the record becomes null here.
                    UsernameBeginIdentifier = dataCollection.BeginningUserNameIdentifier;
                    UsernameEndIdentifier = dataCollection.EndingUserNameIdentifier;
                    UseRegularExpression = doRegEx; 
                    RegularExpressionSyntax = regExText;
                }
            }
        }

        /// <summary>
        /// Writes jsonConfig.json to the current user's desktop and overwrites any earlier copy.
        /// Only public static properties are written, since Config has no instance members.
        /// </summary>
        internal static void WriteJsonConfigToDeskTop()
        {
            JsonSerializerSettings jsonSettings = new JsonSerializerSettings()
            {
                ContractResolver = new StaticPropertyContractResolver()
            };

            var data = JsonConvert.SerializeObject(Config.config, jsonSettings);

            File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "jsonConfig.json"), data);
        }

        internal static void DeserializeConfig(string text)
        {
            // Uses the same resolver as WriteJsonConfigToDeskTop, so the members it reads match
            // those the writer puts out.
            JsonSerializerSettings jsonSettings = new JsonSerializerSettings()
            {
                ContractResolver = new StaticPropertyContractResolver()
            };

            var config = JsonConvert.DeserializeObject<Config>(text, jsonSettings);

        }
    }

   

    /// <summary>
    /// Adds a type's public static properties to the members that Json.NET serialises for every
    /// object contract this resolver creates, not only for Config.
    /// </summary>
    public class StaticPropertyContractResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            // The members the default resolver would use. For Config this list is empty, because
            // Config declares no instance fields or properties.
            var members = base.GetSerializableMembers(objectType);
            // Only public static properties are added; static fields and non-public properties
            // stay out.
            PropertyInfo[] statics = objectType.GetProperties(
                BindingFlags.Public | BindingFlags.Static);

            members.AddRange(statics);
           
            return members;
        }
    }

    /// <summary>
    /// Event data carrying one string; its constructor is internal, so only this assembly creates
    /// instances.
    /// </summary>
    public class StringArgs : EventArgs
    {
        internal string message;
        internal StringArgs(string _message)
        {
            message = _message;
        }
    }
}
