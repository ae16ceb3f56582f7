/*
 * Holds the process-wide settings for a grading run and the license state that gates analysis.
 * Nearly all settings are static members of Configuration, read and written directly or through
 * thin property wrappers, so every part of the program shares one copy. At start-up the folder
 * paths are filled in first. GWLicense.ProcessLicenseInformationOnStartUp then reads an encrypted
 * license file from programDataFolderPath, or creates a trial one, and sets the expired and trial
 * flags. Once RootPath is set, UpdateOutputFileNames builds time-stamped output paths, and
 * WriteOutFileNamesToAppDataFile records them. The last-used username settings can be restored
 * from the database.
 */
using Renvolin.Data;
using Renvolin.Database;
using Renvolin.Utilities;
using Newtonsoft.Json;
using SolidWorks.Interop.sldworks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace Renvolin.ConfigurationNS
{
    /// <summary>
    /// Most members are static, so instances carry almost no state of their own. The constructor
    /// only resets the static usedocumentUnits flag, which means each new Configuration, including
    /// configSelf and config, sets it back to false.
    /// </summary>
    public class Configuration
    {
              
        public static string buildNumber = "411";
        public static string SW_version_target = "2019";
        public bool release = true;
        public bool debugging = false;
        public static bool userClickedDataCollectionManager = false;
        public static string CheatingAnaysisOutFile { get; set; }
        public static string dataFolderName = "SWGrader";
        public static string programDataFolderPath = "set later during start up";
        internal static License GWLicense = new License();
        public static string appDataFolderPath = "set later during start up";
        public static string pathToDB = "set later";
        internal static string pathToListOfOutFileNames = "set later.";
        internal static string listOfOutputFileNamesFile = "names.dat";

        public static string DBfileName = "GarterelDB.sqlite";
        public static int DBschemaNumber = 19;
        public static int DBschemaNumberOfCreateFromNothing = 13;

        private static bool checkIfLate = false;
        /// <summary>
        /// The initializer runs once, when the class is first touched, so until it is assigned the
        /// due date is that moment and not the time of any later check.
        /// </summary>
        private static DateTime assignmentDueDateForLateCheck = DateTime.Now;
        private static double latePenaltyPercentage = 25.0;
  

        public static List<AssignmentType> assignmentTypes = new List<AssignmentType>();

        public static List<ConfigurationWithInSWFileOptions> swFileConfigurationOptions = new List<ConfigurationWithInSWFileOptions>();
        public static ConfigurationOptions_e selectedConfigurationOption = ConfigurationOptions_e.ignoreUseCurrentConfig;
        public static string ConfigurationNameToUse = "";

        public static bool debugMode = false;
        /// <summary>
        /// Points at output.csv on the desktop only until UpdateOutputFileNames replaces it with a
        /// path under RootPath or appDataFolderPath.
        /// </summary>
        public static string outFile = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + Path.DirectorySeparatorChar +"output.csv";
        public static string summaryCSVfile = "set latter";
        public static bool preAnalysisStage = true;

        public static int comparisonMode = 2; //Randomly select points relative to center of mass.

        public static int comparison2NumPoints = 10000;

        public static int numberOfBinsForRndPointtoCentroidCompare = 100;
        public static double maxBinMultiplierMethod2 = 1;


        public static string GradesOutputFile1 ;
        public static string GradesOutputFileCombined2_CSV ;
        public static string MailMergeCompatibleGradesFile_CSV;
        public static string combinedOutputFiles_Excel;

        public const string secretkey1 = "YOUR_SECRET_KEY_1";
        public static readonly string secretkey2 = "YOUR_SECRET_KEY_2";
        public static string secretkey3 = "YOUR_SECRET_KEY_3";
        public static string secretkeycombined = "";

        public const bool doScaleAnalysis = false;

        public const bool TestingdoSaveSTLInCenterOfMassCoordinateSystem = true;

        public const bool Test_Theta_Angle_D1_Analysis = false;
        public const double maxAngle = 2 * Math.PI;
        public const int num_angle_bins = 360;
        /// <summary>
        /// Each bin covers 2π / 360 ≈ 0.01745 radians, which is one degree, so the 360 bins span
        /// exactly maxAngle.
        /// </summary>
        public const double angle_bin_increment = maxAngle / num_angle_bins;
        public const bool exportAngleData = false;

        internal const bool ExportMeanDistanceAnalysis = false;
        public static string targetServer = "https://licensing.example";
        #region configurationRegion
        //how to check users save by Name, and if they used more than 1 name to save files.
        private static bool checkInconsistentSavedByName = false; //builds a list of the most common one, and then we go thru all the files and rename it to the most common one.
        private static bool checkDuplicateSavedByNameDifferentStudents = false; //Go thru every file, check to see if the name is duplicated on +1 files across different students,
        //mark those as suspicous

        //Check for duplicate files, by creation date, make a dictionary
        private static bool checkDuplicateCreationDate = true;

        private static bool checkCreationDateLessThan2STDEV = false;

        private static bool checkCreationDateLessThanSpecifiedValue = true;
        /// <summary>
        /// Computed once when the class is initialized: 90 days before that moment, not 90 days
        /// before each check, unless a caller sets OldestAllowedCreationDate.
        /// </summary>
        private static DateTime oldestAllowedCreationDate = DateTime.Now.Subtract(TimeSpan.FromDays(90));

        #endregion

        #region movedFromAppConfig

        private static bool doIgnoreSuppressedFeatures = true;
        private static BindingList<RubricItemJoinFile> rubricItemsCombined = new BindingList<RubricItemJoinFile>();
        public static List<RubricItemJoinFile> rubricItemsToDelete = new List<RubricItemJoinFile>();

        private static bool autoLanuchMailMerge = true;

        /// <summary>
        /// This is the instance WriteJsonConfigToDeskTop serializes. Creating it runs the
        /// constructor, which also resets usedocumentUnits.
        /// </summary>
        public static Configuration configSelf = new Configuration();
        private static string rootPath = "";


        public static AssignmentTypes_e selectedAssignmentType = AssignmentTypes_e.swFile;


        /// <summary>
        /// Lists the enabled file kinds in a fixed order, separated by ", ". With all three flags
        /// on, the result is "Part files, Assembly files, Drawing files". With only drawings on, it
        /// is "Drawing files". With none on, it is an empty string.
        /// </summary>
        internal static string SelectedSOLIDWORKStypesToString()
        {
            List<string> temp = new List<string>();
            if (DoGradePartsFiles)
            {
                temp.Add("Part files");
            }
            if (DoGradeAssemblyFiles)
            {
                temp.Add("Assembly files");
            }
            if (DoGradeDrawingFiles)
            {
                temp.Add("Drawing files");
            }
            String result = String.Join(", ", temp);

            return result;
        }

        private static string usernameBeginIdentifier = "_";
        private static string usernameEndIdentifier = "_";

        private static bool doGradePartsFiles = true;
        private static bool doGradeAssemblyFiles = true;
        private static bool doGradeDrawingFiles = true;
        public static bool SavePartFilesAsStL = false;
        private static bool takeScreenShot = false;

        public static bool saveExportedFormatInRootFolder = true;


        //Username extraction
        private static bool useRegularExpression = false;
        /// <summary>
        /// Matches the leading run of non-underscore characters that is followed by an underscore.
        /// SetUserNameIdentifiersAndOtherConfigurationsToLastDataCollection falls back to this same
        /// pattern when the stored one is empty.
        /// </summary>
        private static string regularExpressionSyntax = @"^[^_]+(?=_)";
        private static bool onlyShowFeaturesAfterOriginInOutputFiles = true;
        private static bool exportFeatureData = true;

        private static bool keepSingleUsersFilesOpen = true; //This makes data collection,comparisons, and output file creation go faster,at the expense of memory.
        private static bool exportCSVFiles = false;



        #endregion movedFromAppConfig

        #region movedFromAppConfig2

        /// <summary>
        /// A static auto-property, reset to false whenever any Configuration is constructed, so
        /// building an instance after a caller sets it to true undoes that setting.
        /// </summary>
        public static bool usedocumentUnits { get; set; } 

        public Configuration()
        {
            usedocumentUnits = false;
        }
        
        /// <summary>
        /// UpdateOutputFileNames builds every time-stamped output path from this value, so it must
        /// be set before that method runs.
        /// </summary>
        public static string RootPath
        {
            get => rootPath; set
            {
                rootPath = value;

                // Every assignment raises UpdateRootPath, if a handler is subscribed.
                UpdateRootPath?.Invoke(rootPath);
            }
        }
        public delegate void UpdateString(string newString);
        /// <summary>
        /// A static event, so subscribers hear about RootPath changes no matter which code sets the
        /// property.
        /// </summary>
        public static event UpdateString UpdateRootPath;
       

        public static string UsernameBeginIdentifier
        {
            get => usernameBeginIdentifier;
            set => usernameBeginIdentifier = value;
        }

        public static string UsernameEndIdentifier
        {
            get => usernameEndIdentifier;
            set => usernameEndIdentifier = value;
        }

        public static bool UseRegularExpression
        {
            get => useRegularExpression;
            set => useRegularExpression = value;
        }

        public static string RegularExpressionSyntax
        {
            get => regularExpressionSyntax;
            set => regularExpressionSyntax = value;
        }
        public static bool DoGradePartsFiles
        {
            get => doGradePartsFiles;
            set => doGradePartsFiles = value;
        }
        public static bool DoGradeAssemblyFiles
        {
            get => doGradeAssemblyFiles;
            set => doGradeAssemblyFiles = value;
        }
        public static bool DoGradeDrawingFiles
        {
            get => doGradeDrawingFiles;
            set => doGradeDrawingFiles = value;
        }

        public static bool DoFileComparision = true;
        public static List<string> filesToIndividuallyAnalyze = new List<string>();
        public static List<string> filesToCompareAgainsts = new List<string>();
        public static bool CheckIfLate
        {
            get => checkIfLate; set => checkIfLate = value;
        }
        public static DateTime AssignmentDueDateForLateCheck
        {
            get => assignmentDueDateForLateCheck; set => assignmentDueDateForLateCheck = value;
        }

        public static bool closeGarterelWhenAnalysisFinished = false;

        /// <summary>
        /// Forwards to AutoLanuchMailMerge1, so both properties read and write the same
        /// autoLanuchMailMerge field.
        /// </summary>
        public static bool AutoLanuchMailMerge
        {
            get => AutoLanuchMailMerge1; set => AutoLanuchMailMerge1 = value;
        }
        public static bool CheckInconsistentSavedByName
        {
            get => checkInconsistentSavedByName; set => checkInconsistentSavedByName = value;
        }
       

      

        public static bool CheckDuplicateSavedByNameDifferentStudents
        {
            get => checkDuplicateSavedByNameDifferentStudents; set => checkDuplicateSavedByNameDifferentStudents = value;
        }

        public static bool CheckDuplicateCreationDate
        {
            get => checkDuplicateCreationDate; set => checkDuplicateCreationDate = value;
        }

        public static bool CheckCreationDateLessThan2STDEV
        {
            get => checkCreationDateLessThan2STDEV; set => checkCreationDateLessThan2STDEV = value;
        }
        public static bool CheckCreationDateLessThanSpecifiedValue
        {
            get => checkCreationDateLessThanSpecifiedValue; set => checkCreationDateLessThanSpecifiedValue = value;
        }

        public static DateTime OldestAllowedCreationDate
        {
            get => oldestAllowedCreationDate; set => oldestAllowedCreationDate = value;
        }

        public static bool KeepSingleUsersFilesOpen
        {
            get => keepSingleUsersFilesOpen; set => keepSingleUsersFilesOpen = value;
        }

        public static bool ExportFeatureData
        {
            get => exportFeatureData; set => exportFeatureData = value;
        }
        public static bool OnlyShowFeaturesAfterOriginInOutputFiles
        {
            get => onlyShowFeaturesAfterOriginInOutputFiles; set => onlyShowFeaturesAfterOriginInOutputFiles = value;
        }

        public static bool ExportCSVFiles
        {
            get => exportCSVFiles; set => exportCSVFiles = value;
        }

        public static bool AutoLanuchMailMerge1
        {
            get => autoLanuchMailMerge; set => autoLanuchMailMerge = value;
        }
        #endregion movedFromAppConfig2

        public static double LatePenaltyPercentage
        {
            get => latePenaltyPercentage; set => latePenaltyPercentage = value;
        }

        public static bool DoIgnoreSuppressedFeatures
        {
            get => doIgnoreSuppressedFeatures; set => doIgnoreSuppressedFeatures = value;
        }
        /// <summary>
        /// The BindingList reference can be swapped wholesale. Anything bound to the old list keeps
        /// that list and will not see the replacement.
        /// </summary>
        internal static BindingList<RubricItemJoinFile> RubricItemsCombined
        {
            get => rubricItemsCombined; set => rubricItemsCombined = value;
        }

        public static bool TakeScreenShot
        {
            get => takeScreenShot; set => takeScreenShot = value;
        }

        /// <summary>
        /// Overwrites the file with six lines in a fixed order: outFile, analysis, grades1,
        /// grades2, mail-merge CSV, then Excel. Any reader must use the same order. A null path
        /// writes an empty line. pathToListOfOutFileNames must be assigned, and
        /// UpdateOutputFileNames should have run first so the names are current.
        /// </summary>
        internal static void WriteOutFileNamesToAppDataFile()
        {
            using (StreamWriter sw = new StreamWriter(pathToListOfOutFileNames))
            {
                sw.WriteLine(outFile);
                sw.WriteLine(CheatingAnaysisOutFile);
                sw.WriteLine(GradesOutputFile1);
                sw.WriteLine(GradesOutputFileCombined2_CSV);
                sw.WriteLine(MailMergeCompatibleGradesFile_CSV);
                sw.WriteLine(combinedOutputFiles_Excel);
            }
        }

        /// <summary>
        /// Builds a minute-resolution stamp from the current time and derives all output paths from
        /// it. The Excel workbook and the mail-merge document are probed for collisions. The CSV
        /// names are not. Where the CSVs go depends on ExportCSVFiles.
        /// </summary>
        internal static void UpdateOutputFileNames()
        {
            DateTime now = DateTime.Now;
            string TIME_STAMP_FORMAT_STR = "yyyy_M_d_H_m";
            string datetimestampString = now.ToString(TIME_STAMP_FORMAT_STR);

            combinedOutputFiles_Excel = RootPath + Path.DirectorySeparatorChar + "data_GARTEREL_" + datetimestampString + ".xlsx";


            bool fileExists = System.IO.File.Exists(combinedOutputFiles_Excel);
            // j starts at 1 for each name. If the plain name exists, "_1" is tried. If that also
            // exists, j becomes 2 and "_2" is tried, and so on until File.Exists returns false.
            int j = 1;
            // A counter suffix is appended until the name is unused, so a run within the same
            // minute gets "_1", "_2", and so on instead of overwriting. For example,
            // data_GARTEREL_2024_3_5_9_7_1.xlsx.
            while(fileExists)
            {
                combinedOutputFiles_Excel = RootPath + Path.DirectorySeparatorChar + "data_GARTEREL_" + datetimestampString + "_"+j+".xlsx";

                fileExists = System.IO.File.Exists(combinedOutputFiles_Excel);
                j++;
            }

            mailMergeWordDocxFilePath = RootPath + Path.DirectorySeparatorChar + "MailMerge_Garterel" + datetimestampString + ".docx";
            //do while to ensure the we don't over write.
            fileExists = System.IO.File.Exists(mailMergeWordDocxFilePath);
            // The counter restarts at 1 because the mail-merge document is probed independently of
            // the workbook.
            j = 1;
            while (fileExists)
            {
                mailMergeWordDocxFilePath = RootPath + Path.DirectorySeparatorChar + "MailMerge_Garterel" + datetimestampString +"_"+j+ ".docx";

                fileExists = System.IO.File.Exists(mailMergeWordDocxFilePath);
                j++;
            }

            // The mail-merge grades CSV always goes under RootPath, whichever branch below runs.
            MailMergeCompatibleGradesFile_CSV = RootPath + Path.DirectorySeparatorChar + "grades3_mailmerge_GARTEREL_" + datetimestampString + ".csv";


            // When CSV export is on, the CSVs are user-visible, time-stamped files beside the
            // data. When it is off, they use fixed names in the app-data folder.
            if (ExportCSVFiles)
            {

                summaryCSVfile = RootPath + Path.DirectorySeparatorChar + "summary_GARTEREL_" + datetimestampString + ".csv";
                outFile = RootPath + Path.DirectorySeparatorChar + "output_GARTEREL_" + datetimestampString + ".csv";
                CheatingAnaysisOutFile = RootPath + Path.DirectorySeparatorChar + "analysis_GARTEREL_" + datetimestampString + ".csv";
                GradesOutputFile1 = RootPath + Path.DirectorySeparatorChar + "grades1Files_GARTEREL_" + datetimestampString + ".csv";
                GradesOutputFileCombined2_CSV = RootPath + Path.DirectorySeparatorChar + "grades2Assignment_GARTEREL_" + datetimestampString + ".csv";
                
       
            }
            else
            {

                // The names here carry no time stamp, so each run reuses the same five files. The
                // deletes below make sure a run never appends to or reads results left by an
                // earlier run.
                summaryCSVfile = appDataFolderPath + Path.DirectorySeparatorChar + "summary.csv";
                outFile = appDataFolderPath + Path.DirectorySeparatorChar + "output.csv";
                CheatingAnaysisOutFile = appDataFolderPath + Path.DirectorySeparatorChar + "analysis.csv";
                GradesOutputFile1 = appDataFolderPath + Path.DirectorySeparatorChar + "grades1.csv";
                GradesOutputFileCombined2_CSV = appDataFolderPath + Path.DirectorySeparatorChar + "grades2.csv";

                //remove files from aapDataResulsts CSV if they exist.
                if (File.Exists(summaryCSVfile)) File.Delete(summaryCSVfile);
                if (File.Exists(outFile)) File.Delete(outFile);
                if (File.Exists(CheatingAnaysisOutFile)) File.Delete(CheatingAnaysisOutFile);
                if (File.Exists(GradesOutputFile1)) File.Delete(GradesOutputFile1);
                if (File.Exists(GradesOutputFileCombined2_CSV)) File.Delete(GradesOutputFileCombined2_CSV);
            }

         




        }

        /// <summary>
        /// Copies the username-extraction settings from the first entry returned by
        /// DBHelper.GetRecentDataCollection. If that result is null or empty, every setting keeps
        /// its current value.
        /// </summary>
        internal static void SetUserNameIdentifiersAndOtherConfigurationsToLastDataCollection()
        {
            List<DataCollection> dataCollections = DBHelper.GetRecentDataCollection();
            if (dataCollections != null)
            {
                DataCollection recentDataCollection = dataCollections.FirstOrDefault();
                if(recentDataCollection != null)
                {
                    // Converted but not applied to any setting in this method.
                    bool DoOnlyShowFeaturesAfterTheOrigin= Convert.ToBoolean(recentDataCollection.DoOnlyShowFeaturesAfterTheOrigin);



                    bool UseRegEx = Convert.ToBoolean(recentDataCollection.UseRegularExpressionUsernameExtraction);
                    string RegEx = recentDataCollection.RegularExpressionSyntax;


                    // An empty or null stored pattern is replaced with the default one, so
                    // RegularExpressionSyntax is never set to empty here. The begin and end
                    // identifiers below are copied as stored, with no such fallback.
                    if (RegEx == null || RegEx == "") RegEx = "^[^_]+(?=_)";


                    UsernameBeginIdentifier = recentDataCollection.BeginningUserNameIdentifier;
                    UsernameEndIdentifier = recentDataCollection.EndingUserNameIdentifier;
                    UseRegularExpression = UseRegEx;
                    RegularExpressionSyntax = RegEx;
                }
                
            }
        }

        public static Configuration config = new Configuration();
        public static string mailMergeWordDocxFilePath = "set later";

        /// <summary>
        /// Serializes configSelf with a custom contract resolver and writes the JSON to
        /// jsonConfig.json on the desktop. File.WriteAllText replaces any existing file with that
        /// name.
        /// </summary>
        internal static void WriteJsonConfigToDeskTop()
        {
            JsonSerializerSettings settings = new JsonSerializerSettings()
            {
                ContractResolver = new StaticPropertyContractResolver()
            };

            string output = JsonConvert.SerializeObject(configSelf,settings);
            File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "jsonConfig.json"), output);
        }

        /// <summary>
        /// Uses the same resolver settings as WriteJsonConfigToDeskTop, so JSON produced there is
        /// read back through matching contracts.
        /// </summary>
        internal static void DeserializeConfig(string text)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings()
            {
                ContractResolver = new StaticPropertyContractResolver()
            };

            var obj = JsonConvert.DeserializeObject<Configuration>(text,settings);
        }
    }




    /// <summary>
    /// The underlying values start at 1, so default(status), which is 0, matches none of the named
    /// members.
    /// </summary>
    internal enum status
    {
        ready = 1, warning = 2, error = 3,
    };

    /// <summary>
    /// Keeps the license string, its end date and the trial and expired flags. It reads and writes
    /// them as an encrypted file under programDataFolderPath. ToString and the event let the rest
    /// of the program show the current state.
    /// </summary>
    class License
    {
        private string license = "";

        private DateTime licenseEnddate = DateTime.Now;

        public DateTime LicenseEnddate
        {
            get => licenseEnddate;
            set => licenseEnddate = value;
        }
    
        private bool isTrialVersion = true;
        private bool expired = true;
        private bool startingGarterel = true;
        private bool errorsWithLicense = false;
        private string licenseFileNamePath_V2 = "set later";
        private string licenseFileName_V2 = "licenseV2.Gw";

        /// <summary>
        /// Every assignment raises LicenseInfoUpdated, including the ones made by
        /// CreateTrialVersion and TestIfTrialVersion at start-up.
        /// </summary>
        public bool IsTrialVersion1
        {
            get => isTrialVersion; set
            {
                isTrialVersion = value;
                LicenseInfoUpdated();
            }
        }
        private readonly CultureInfo cultureInfo = CultureInfo.InvariantCulture;
        public delegate void LicenseCheck();
        /// <summary>
        /// Static, so the handlers are shared by every License instance and not tied to GWLicense.
        /// </summary>
        public static event LicenseCheck LicenseInfoUpdated;

        private List<string> LicenseErrorMessageList = new List<string>();
        private static TimeSpan timeLimitTrial = new TimeSpan(30, 0, 0, 0); //60 seconds * 60 minutes *24 hours *30 days

        /// <summary>
        /// The end date is written with this fixed pattern in the invariant culture.
        /// ReadALicenseFile parses it with the same culture, so the file reads back the same under
        /// any user locale. Only the day survives: the time of day is dropped.
        /// </summary>
        private static string dateTimeFormatForLicense = "MM/dd/yyyy";
        /// <summary>
        /// Keeps the class-initialization time unless getExeCreationDate succeeds in replacing it.
        /// </summary>
        private static DateTime creationDateOfExe = DateTime.Now;
        public bool ErrorsWithLicense
        {
            get => errorsWithLicense; set => errorsWithLicense = value;
        }

        public bool StartingGarterel
        {
            get => startingGarterel; set => startingGarterel = value;
        }

        public override string ToString()
        {
            return ToString(false);
        }

        /// <summary>
        /// Reads the state of the static Configuration.GWLicense, not of this instance, so any
        /// License object reports the shared license. The long expired form returns its block
        /// early. The short form falls through and appends "License End Date: " after "License
        /// Expired. ".
        /// </summary>
        public string ToString(bool shortversion = false)
        {
            // This returns an empty string while startingGarterel is true, so status text is
            // only produced once start-up has finished.
            if (!startingGarterel)
            {
                StringBuilder output = new StringBuilder();

                if (ConfigurationNS.Configuration.GWLicense.IsExpired())
                {
                    if (!shortversion)
                    {
                        output.AppendLine("---------------------------------------------------------");
                        output.AppendLine("License Expired. ");
                        output.Append("License End Date: " + ConfigurationNS.Configuration.GWLicense.GetLicenseEndDateAsStringWithCurrentCulture());
                        output.AppendLine("");
                        output.AppendLine("You will not be able to analyze more files.");
                        output.AppendLine("");
                        output.AppendLine("Contact Northwind Software LLC to update your license.");
                        output.AppendLine("help@licensing.example");
                        output.AppendLine("---------------------------------------------------------");
                        return output.ToString();
                    }
                    else
                    {
                        output.Append("License Expired. ");
                    }
                }
                else if (ConfigurationNS.Configuration.GWLicense.IsTrialVersion())
                {
                    output.Append("Trial Version. ");
                }
                else
                {
                    output.Append("Full Version. ");
                }

                output.Append("License End Date: " + ConfigurationNS.Configuration.GWLicense.GetLicenseEndDateAsStringWithCurrentCulture());

                return output.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Needs Configuration.programDataFolderPath set beforehand, since the license path is
        /// built from it. To have the trial start from the database's creation date, pathToDB must
        /// also be set. The license is read or created first, so the expiry and trial checks at the
        /// end see the loaded values. Any exception is reported, and the flags keep whatever values
        /// they had reached.
        /// </summary>
        internal void ProcessLicenseInformationOnStartUp()
        {
            try
            {
                //create License file path.
                licenseFileNamePath_V2 = Path.Combine(ConfigurationNS.Configuration.programDataFolderPath, licenseFileName_V2);
                string computerunqiue = Crypto.GetComputerUniqueIdentifer_V2();

                if (System.IO.File.Exists(licenseFileNamePath_V2))
                {
                    ReadALicenseFile(licenseFileNamePath_V2);
                }
                else
                {
                    System.Console.Write("License file does not exist");
                    System.Console.Write("1st time run, or someone deleted the license file");

                    CreateTrialVersion();
                }

                PreformLicenseChecks();
            }
            catch (Exception eee)
            {
                Utilities.ErrorReporting.ReportError(eee);
            }
        }

        /// <summary>
        /// The trial key is "trial" followed by the machine identifier. That prefix is what
        /// TestIfTrialVersion later detects. The end date is the start date plus 30 days, and the
        /// result is persisted right away through UpdateLicenseFile.
        /// </summary>
        private void CreateTrialVersion()
        {
            IsTrialVersion1 = true;
            string computerunqiue = Crypto.GetComputerUniqueIdentifer_V2();

            license = "trial" + computerunqiue;
            getExeCreationDate();

            //allow for the addition of the creation data from the exe file.
            LicenseEnddate = (creationDateOfExe.Add(timeLimitTrial));

            UpdateLicenseFile();
        }

        /// <summary>
        /// Expiry is evaluated before the trial flag. Both read fields set earlier by
        /// ReadALicenseFile or CreateTrialVersion.
        /// </summary>
        internal void PreformLicenseChecks()
        {
            TestIfExpired();
            TestIfTrialVersion();
        }

        /// <summary>
        /// Convert.ToDateTime parses with the current culture, unlike ReadALicenseFile, which uses
        /// the invariant culture. The same text can therefore give a different date on another
        /// locale.
        /// </summary>
        internal void SetLicenseEndDate(string dateAsText)
        {
            LicenseEnddate = Convert.ToDateTime(dateAsText);
        }

        /// <summary>
        /// Only licenses longer than four characters are classified. "trialXYZ" becomes a trial and
        /// "ABCDEF" becomes full. An empty or short string leaves IsTrialVersion1 unchanged, so it
        /// stays true after a failed read.
        /// </summary>
        private void TestIfTrialVersion()
        {
            string startofString;
            if (license.Length > 4)
            {
                startofString = license.Substring(0, 5);
                if (startofString == "trial")
                {
                    IsTrialVersion1 = true;
                }
                else
                {
                    IsTrialVersion1 = false;
                }
            }
        }

        /// <summary>
        /// The license is expired only when now is strictly later than the end date. Because the
        /// saved date keeps only the day, a reloaded end date is midnight at the start of that day,
        /// and it expires as soon as that day begins.
        /// </summary>
        private void TestIfExpired()
        {
            if (DateTime.Compare(DateTime.Now, LicenseEnddate) > 0)
            {
                expired = true;
            }
            else
            {
                expired = false;
            }
        }

        /// <summary>
        /// Reads two encrypted lines: the license string, then the end date. The third line written
        /// by UpdateLicenseFile is not read here. The method returns 1 on success. On failure it
        /// returns 0, logs the partial values and sets ErrorsWithLicense. Whatever fields were
        /// assigned before the failure keep those values.
        /// </summary>
        private int ReadALicenseFile(string licenseFileNamePath_generic)
        {

            int result = 0;
            string tempDateTime = "";
            //protect contents of each file.

            try
            {
                using (StreamReader sr = new StreamReader(licenseFileNamePath_generic))
                {

                    //first line
                    String line = sr.ReadLine();
                    license = Crypto.DecryptUsingKeyCombination(line);

                    //2nd line
                    line = sr.ReadLine();
                    tempDateTime = Crypto.DecryptUsingKeyCombination(line);


                    LicenseEnddate = DateTime.Parse(tempDateTime, cultureInfo);

                    result = 1;
                }
            }
            catch (Exception eee)
            {
                LicenseErrorMessageList.Add("Error reading license file :" + eee.Message);
                LicenseErrorMessageList.Add("Date string :" + tempDateTime);
                LicenseErrorMessageList.Add("License :" + license);
                ErrorsWithLicense = true;
                result = 0;
            }



            return result;
        }

        /// <summary>
        /// Rewrites the file as three encrypted lines: the license, the end date in the fixed
        /// invariant format, and the machine identifier. It then grants Everyone and the current
        /// user full control. The delete runs outside the try, so a failure there reaches the
        /// caller. Write failures are only logged, and the old file may already be gone.
        /// </summary>
        public void UpdateLicenseFile()
        {
            if (System.IO.File.Exists(licenseFileNamePath_V2))
                System.IO.File.Delete(licenseFileNamePath_V2);

            string computerunqiue = Crypto.GetComputerUniqueIdentifer_V2();

            try
            {
                using (StreamWriter sw = new StreamWriter(licenseFileNamePath_V2))
                {

                    string text = Crypto.EncrptUsingKeyCombination(license);
                    sw.WriteLine(text);

                    string temp = LicenseEnddate.ToString(dateTimeFormatForLicense, cultureInfo);
                    text = Crypto.EncrptUsingKeyCombination(temp);
                    sw.WriteLine(text);

                    string computerunqiue2 = Crypto.GetComputerUniqueIdentifer_V2();

                    text = Crypto.EncrptUsingKeyCombination(computerunqiue2);
                    sw.WriteLine(text);

                }

                //ensure users can access and delete the licence.
                ChangePermsionForEveryone(licenseFileNamePath_V2, false, true);

            }
            catch (Exception eee)
            {
                LicenseErrorMessageList.Add("Error writing the licensekey file");
                LicenseErrorMessageList.Add(eee.Message);

            }
        }

        /// <summary>
        /// Starts from today at midnight and moves back to the database file's creation time if
        /// that is earlier. For example, if the database was created 10 days ago, a trial gets 30 −
        /// 10 = 20 days left. If the database file is missing, the trial counts from today.
        /// </summary>
        private void getExeCreationDate()
        {
            try
            {
                DateTime tempdate = DateTime.Today;
                if (System.IO.File.Exists(ConfigurationNS.Configuration.pathToDB))
                {
                    DateTime dateDataBase = System.IO.File.GetCreationTime(ConfigurationNS.Configuration.pathToDB);
                    int test = dateDataBase.CompareTo(tempdate);
                    if (test < 0)
                    {
                        //set creattion datte to data base
                        tempdate = dateDataBase;
                    }
                }

                creationDateOfExe = tempdate;

            }
            catch (Exception eee)
            {
                LicenseErrorMessageList.Add("Could not get creation date of exe");
                LicenseErrorMessageList.Add(eee.Message);
                DateTime dateNow = DateTime.Today;
            }
        }

        /// <summary>
        /// Adds a FullControl rule for the Everyone SID: Allow when add is true, Deny when false,
        /// matching AccessControlType values 0 and 1. For a file, a second rule for the current
        /// user is added and the ACL is applied again. Any exception is swallowed, so callers get
        /// no signal of failure.
        /// </summary>
        public static void ChangePermsionForEveryone(string directory, bool isFolder, bool add)
        {
            try
            {
                int intAddDeny = 0;
                if (add)
                {
                    intAddDeny = 0;
                }
                else
                {
                    intAddDeny = 1;
                }

                if (isFolder)
                {
                    //give permisons for folder
                    System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(directory);
                    DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                    dirSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, (AccessControlType)intAddDeny));
                    dirInfo.SetAccessControl(dirSecurity);
                }
                else
                {
                    //give permisons for file
                    FileInfo fInfo = new FileInfo(directory);
                    FileSecurity fSecurity = fInfo.GetAccessControl();
                    fSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, (AccessControlType)intAddDeny));
                    fInfo.SetAccessControl(fSecurity);


                    //add for currnet user
                    fSecurity.AddAccessRule(new FileSystemAccessRule(System.Security.Principal.WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl, (AccessControlType)intAddDeny));
                    fInfo.SetAccessControl(fSecurity);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Formats with the current culture's short-date pattern, for display only. The stored file
        /// always uses the fixed invariant pattern instead.
        /// </summary>
        internal string GetLicenseEndDateAsStringWithCurrentCulture()
        {
            CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            return LicenseEnddate.ToString("d", ci);
        }

        /// <summary>
        /// Sets the license string only. Nothing is written to the file and the flags are not
        /// re-evaluated, so callers must follow with UpdateLicenseFile and PreformLicenseChecks for
        /// the change to stick and to be reflected.
        /// </summary>
        internal void UpdateLicenseString(string keyuniquevalue)
        {
            license = keyuniquevalue;
        }

        internal string GetLicenseText()
        {
            return license;
        }

        /// <summary>
        /// Returns the flag from the last TestIfExpired call. It does not recompare the end date
        /// with the current time.
        /// </summary>
        internal bool IsExpired()
        {
            return expired;
        }

        /// <summary>
        /// Reads the property getter, so unlike setting IsTrialVersion1, this raises no event.
        /// </summary>
        internal bool IsTrialVersion()
        {
            return IsTrialVersion1;
        }

        /// <summary>
        /// Returns the live list, so callers see messages added later and can change its contents.
        /// </summary>
        internal List<string> GetListOfErrorMessages()
        {
            return LicenseErrorMessageList;
        }
    }
}
