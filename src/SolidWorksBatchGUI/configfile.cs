/*
 * Holds the program's settings as static fields on configuration, fills the assignment-type and
 * unit choice lists when an instance is constructed, and manages a small encrypted license file.
 * InitializeLicenseCheck points the license path at a folder under the user's application data and
 * then calls readlicensefile. If the file exists, readlicensefile decrypts its lines into license,
 * licenseEnddate and the computer ID. If it does not, readlicensefile builds a trial license that
 * ends a fixed span after the executable's creation time and writes it out through
 * UpdateLicenseFile. All state lives in static fields, so every instance and caller sees the same
 * values.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Data.SQLite;
using Renvolin.Utilities;


namespace SolidWorksBatchGUI
{
    public class SavedConfigurations
    {
        public SavedConfigurations()    //constructor
        {
        }


    }

    public class configuration : SavedConfigurations
    {

        /// <summary>
        /// Holds only the bare file name until InitializeLicenseCheck replaces it with a full path,
        /// so any read or write before that resolves against the current directory.
        /// </summary>
        public static string licenseFileNamePath = "license.Gw";
        public static string licenseFileName = "license.Gw";
        public static string appDateFolder = "SWGrader";
        public static string triallicenseName = "";
        /// <summary>
        /// Starts as the load time and is overwritten only by getExeCreationDate, which runs only
        /// when no license file exists.
        /// </summary>
        public static DateTime creationDateOfExe = DateTime.Now;
        /// <summary>
        /// Thirty days and zero hours, minutes and seconds; this is the trial length added to the
        /// executable's creation time.
        /// </summary>
        public static TimeSpan timeLimitTrial = new TimeSpan(30,0, 0,0);

        /// <summary>
        /// These static lists are filled by the constructor, so each new configuration instance
        /// appends another full set of entries.
        /// </summary>
        public static List<AssignmentType> assignmentTypes = new List<AssignmentType>();
        public static assignmentTypes_e selectedAssignmentType;

        public static List<Units> unitsToUse = new List<Units>();
        public static assigmentUnits_e selectedUnitsType = assigmentUnits_e.documentUnits;

        public static bool usedocumentUnits = false;
        public static bool debugMode = false;

        public static string rootPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

        /// <summary>
        /// Fifteen column names in one comma-separated string, ending with id_file.
        /// </summary>
        public static string analysisSQLColumnsOutput = " extractedUsername,  filePath, fileName, type, mass, volume, density, surfaceArea, centerOfMassX, centerOfMassY, centerOfMassZ, swSumInfoSavedBy, swSumInfoCreationDate, swSumInfoSaveDate , id_file";
        
        public static string outFile = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + Path.DirectorySeparatorChar + "output.csv";

        public static string[] beginninguserNameSeperatorArray= { "_" };
        public static string[] endinguserNameSeperatorArray = { "_" };
        
        public static bool doGradePartsFiles = true;
        public static bool doGradeAssemblyFiles = true;
        public static bool doGradeDrawingFiles = true;
        public static string secretkey1 = "SECRET_KEY_PART_1";
        public static string secretkey2 = "SECRET_KEY_PART_2";
        public static string secretkey3 = "SECRET_KEY_PART_3";

        /// <summary>
        /// Stays empty until the constructor joins the three key parts.
        /// </summary>
        public static string secreetkeycombined = "";

        public static bool isTrialVersion = false;
        public static bool SavePartFilesAsStL = false;
        public static bool takeScreenShot = false;

        public static bool saveExportedFormatInRootFolder = false;
         

        public static bool AnalyzeFeatures = false;
        public static bool ExportFeatureData = false;

        public static bool KeepSingleUsersFilesOpen = true;
        public static string cheatingAnaysisOutFile { get; set;}
        public static bool doFileComparision = false;
        public static bool preAnalysisStage = true;

        public static int numberOfBinsForAreaCompare = 200;
        public static double maxBinMultiplier = 1;
        public static int comparisonMode = 2;
        public static int comparison2NumPoints = 10000;

        public static int numberOfBinsForRndPointtoCentroidCompare = 100;
        public static double maxBinMultiplierMethod2 = 1;
        public static bool expired = false;
        public static string license;
        public static string licenseEnddate;
        /// <summary>
        /// Stays empty until a license file with a third line is read or a trial license is
        /// created.
        /// </summary>
        public static string computerUniqueIDFromLicenseFile = "";

        public static bool doScaleAnalysis = false;

        public static string targetServer = "https://license-server.example";


        public configuration()
        {
            assignmentTypes.Add(new AssignmentType("Solidworks files in root folder", assignmentTypes_e.swFile));
            assignmentTypes.Add(new AssignmentType("Folders in root folder containing Solidworks files ", assignmentTypes_e.folders));
            assignmentTypes.Add(new AssignmentType("Zip files in root folder containing Solidworks files", assignmentTypes_e.zippedfolders));
            assignmentTypes.Add(new AssignmentType("Specific files specified on 'Individual Files' tab", assignmentTypes_e.specificFilesGiven));
            assignmentTypes.Add(new AssignmentType(".stl files in root folder", assignmentTypes_e.stlfiles));
            // The parts are joined in the order 1, 2, 3, and swapping them gives a different
            // combined key.
            secreetkeycombined = secretkey1 + secretkey2 + secretkey3;

            unitsToUse.Add(new Units("Use Document Units", assigmentUnits_e.documentUnits));
            unitsToUse.Add(new Units("MKS", assigmentUnits_e.MKS));
            unitsToUse.Add(new Units("CGS", assigmentUnits_e.CGS));
            unitsToUse.Add(new Units("MMGS", assigmentUnits_e.MMGS));
            unitsToUse.Add(new Units("IPS", assigmentUnits_e.IPS));




        }

        /// <summary>
        /// Reads the creation time of the running assembly's file into creationDateOfExe. On any
        /// failure it logs the message and keeps the earlier value, which is the load time.
        /// </summary>
        private static void getExeCreationDate()
        {
            try
            {
                string filepath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                DateTime creation= File.GetCreationTime(filepath);
                Console.WriteLine("file path : " + filepath);
                Console.WriteLine("file created: " + creation);
                configuration.creationDateOfExe = creation;
            }catch(Exception e)
            {
                Console.WriteLine("Could not get creation date of exe");
                Console.WriteLine(e.Message);
            }
           
        }

        private static void readlicensefile()
        {
            string uniqueID = Crypto.GetComputerUniqueIdentifer();
            // The trial license text is the word trial followed by this machine's identifier, so
            // it differs from one computer to another.
            configuration.triallicenseName = "trial" + uniqueID;
            if (File.Exists(configuration.licenseFileNamePath))
            {

                Console.WriteLine("license file exists!!");


                using (StreamReader sr = new StreamReader(configuration.licenseFileNamePath)) {
                  
                    


                     String line;
                     // The line order is fixed: license, then end date, then an optional computer
                     // ID, matching what UpdateLicenseFile writes.
                     line=sr.ReadLine();
                    configuration.license = Crypto.DecryptUsingKeyCombination(line);
                    Console.WriteLine("license read");

                    line = sr.ReadLine();
                    configuration.licenseEnddate = Crypto.DecryptUsingKeyCombination(line);
                    Console.WriteLine("End date" + configuration.licenseEnddate);
                    line = sr.ReadLine();
                    // A file with only two lines leaves the computer ID at its earlier value.
                    if (line != null)
                    {
                        configuration.computerUniqueIDFromLicenseFile = Crypto.DecryptUsingKeyCombination(line);

                    }


                }

            }
            else
            {
                Console.WriteLine("license file does not exist");
                configuration.license = configuration.triallicenseName;
                getExeCreationDate();
                // The end date is stored as text formatted month/day/year, not as a DateTime.
                configuration.licenseEnddate = (configuration.creationDateOfExe + configuration.timeLimitTrial).ToString("MM/dd/yyyy");
                Console.WriteLine("Exires: " + configuration.licenseEnddate);
                configuration.computerUniqueIDFromLicenseFile = Crypto.GetComputerUniqueIdentifer();
                // Writing the trial values out lets later runs find the file and take the read
                // branch, so the end date keeps its first computed value.
                UpdateLicenseFile();


            }
            
        }

        /// <summary>
        /// Replaces the license file with three encrypted lines in the order readlicensefile
        /// expects. The third line is refreshed from this machine's identifier on each call, so the
        /// stored ID matches the computer that last wrote the file.
        /// </summary>
        public static void UpdateLicenseFile() {
            if (File.Exists(configuration.licenseFileNamePath))
            {
                // The delete sits outside the try, so a failure to delete reaches the caller,
                // while write failures are only logged.
                File.Delete(configuration.licenseFileNamePath);
            }
            try

                {
                // StreamWriter does not create missing folders, so if the application data
                // subfolder is absent the write fails and is only logged.
                using (StreamWriter sw = new StreamWriter(configuration.licenseFileNamePath))
                {

                    string encr = Crypto.EncrptUsingKeyCombination(configuration.license);
                    sw.WriteLine(encr);
                    encr = Crypto.EncrptUsingKeyCombination(configuration.licenseEnddate);
                    sw.WriteLine(encr);

                    configuration.computerUniqueIDFromLicenseFile = Crypto.GetComputerUniqueIdentifer();
                    encr = Crypto.EncrptUsingKeyCombination(configuration.computerUniqueIDFromLicenseFile);
                    sw.WriteLine(encr);
                }
            }
            catch
                {
                Console.WriteLine("Error writing the licensekey file");
                }
        }

        /// <summary>
        /// Must run before the license fields are used. It builds a path such as
        /// ApplicationData\SWGrader\license.Gw and then reads or creates that file.
        /// </summary>
        internal static void InitializeLicenseCheck()
        {
            string logspath = configuration.appDateFolder;
            string path = Path.Combine(
              System.Environment.GetFolderPath(
                  System.Environment.SpecialFolder.ApplicationData),
            logspath);
            configuration.licenseFileNamePath=Path.Combine(path, configuration.licenseFileName);
            configuration.readlicensefile();
        }
    }
}
