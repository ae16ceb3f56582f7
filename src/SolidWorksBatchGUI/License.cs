/*
 * Keeps one license record (license text, end date and a computer identifier) in an encrypted
 * three-line file under the program data folder, and derives trial, expiry and mismatch flags from
 * it. ProcessLicenseInformationOnStartUp must run first: it sets the file path and reads the file.
 * If the file is missing or unreadable, it builds a 30-day trial record dated from the older of
 * today and the database file's creation time, and writes that back. PreformLicenseChecks turns
 * the fields into the flags the accessors report. Read, write and date failures are added to an
 * error list instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Windows.Forms;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.IO;
using System.Threading;
using System.Management;
using System.Data.SqlClient;
using GarterelDatabase;
using Renvolin.Utilities;

namespace SolidWorksBatchGUI
{
    class License
    {
        /// <summary>
        ///this class handles the reading and writing off the license file.
        ///if the license file does not exist, or is corrupt, it will become a trial license. 30 days from the date creation date of the oldest file.
        ///The license file saves the end date as a string, unique computer id as string. 
        /// </summary>

        private static TimeSpan timeLimitTrial= new TimeSpan(30, 0, 0, 0);
        /// <summary>
        /// Decrypted license text; a value starting with "trial" marks a trial license.
        /// </summary>
        private string license = "";
        /// <summary>
        /// Kept in memory with its time of day, but the file stores only month, day and year, so a
        /// value read back is midnight of that day.
        /// </summary>
        private DateTime licenseEnddate = DateTime.Now;
        private static string dateTimeFormatForLicense = "MM/dd/yyyy";
        private bool isTrialVersion = true;
        private bool expired = true;
        private string computerUniqueIDFromLicenseFile = "";
        /// <summary>
        /// Placeholder until ProcessLicenseInformationOnStartUp builds the real path;
        /// UpdateLicenseFile writes to whatever this holds.
        /// </summary>
        private string licenseFileNamePath_V2 = "set later";
        private string licenseFileName_V2 = "licenseV2.Gw";
        CultureInfo cultureInfo = CultureInfo.InvariantCulture;
        private List<string> LicenseErrorMessageList = new List<string>();
        private bool errorsWithLicense;
        private bool computeIDMissMatchExists;
        /// <summary>
        /// Static, so it is shared by every instance; getExeCreationDate overwrites it with the
        /// earliest date it finds.
        /// </summary>
        private static DateTime creationDateOfExe = DateTime.Now;

        internal void ProcessLicenseInformationOnStartUp()
        {
            int result = 0;

            // The path must be set before any read or write, because UpdateLicenseFile also relies
            // on it.
            licenseFileNamePath_V2 = Path.Combine(Configuration.programDataFolderPath, licenseFileName_V2);

            if (File.Exists(licenseFileNamePath_V2))
            {
                string uniqueId = Crypto.GetComputerUniqueIdentifer_V2();
                // Returns 1 only when the whole file was read and parsed, otherwise 0, so a
                // corrupt file also falls into the trial branch below.
                result = ReadALicenseFile(licenseFileNamePath_V2);
            }
            #region trial
            if (result == 0)
            {
                Console.Write("V2 and legacy license file does not exist");
                Console.Write("1st time run, or someone deleted the license file");
                Crypto.ClearUniqueKey();


                isTrialVersion = true;
                string strHostName = Crypto.GetComputerUniqueIdentifer_V2();
                // The "trial" prefix is exactly what TestIfTrialVersion checks for.
                license = "trial" + strHostName;
                computerUniqueIDFromLicenseFile = strHostName;

                getExeCreationDate();
                // Example: if getExeCreationDate settles on today at midnight, the trial ends at
                // midnight 30 days later. If the database file is older, the trial counts from its
                // creation time instead.
                licenseEnddate = creationDateOfExe.Add(timeLimitTrial);

                // Writing the trial record means the next start reads it instead of rebuilding it.
                // A rebuilt trial still counts from the database file's date when that file is
                // older than today.
                UpdateLicenseFile();
            }
            #endregion
            PreformLicenseChecks();
        }

        /// <summary>
        /// Recomputes the flags from the current fields; nothing else updates them, so it must be
        /// called again after SetLicenseEndDate or UpdateLicenseString.
        /// </summary>
        internal void PreformLicenseChecks()
        {
            TestIfExpired();
            TestIfTrialVersion();
            TestIfComputerUniqueIDMismatch();
        }
        
        internal void SetLicenseEndDate( string dateAsText)
        {
            // Convert.ToDateTime parses with the current culture, unlike ReadALicenseFile, which
            // uses the invariant culture. Nothing is saved until UpdateLicenseFile runs.
            licenseEnddate = Convert.ToDateTime(dateAsText);
        }
        private void TestIfComputerUniqueIDMismatch()
        {
            // Always clears the flag, so ComputerIDMissmatchExists reports false whatever
            // identifier the file holds.
            computeIDMissMatchExists = false;
        }
        private void TestIfTrialVersion()
        {
            // The length check keeps Substring(0, 5) from throwing. A license of four or fewer
            // characters leaves isTrialVersion at its previous value.
            if (license.Length > 4)
            {
                string subString = license.Substring(0, 5);
                if (subString == "trial")
                {
                    isTrialVersion = true;
                    return;
                }
                else
                {
                    isTrialVersion = false;
                }
            }

        }
        private void TestIfExpired()
        {
            Console.WriteLine("Exires: " + this.licenseEnddate);

            // Expired once the current moment is later than the end date. Because the date read
            // from the file is midnight, a license counts as expired for the whole of its end day.
            if (DateTime.Compare(DateTime.Now, this.licenseEnddate) > 0)
            {
                this.expired = true;
            }
            else
            {
                this.expired = false;
            }
        }
        private int ReadALicenseFile(string licenseFileNamePath_generic)
        {
            /// 0 file does not exist.
            /// 1 file exists, and no errors.
            int result = 0;
            // Declared outside the try block so the catch can report the date text that failed to
            // parse.
            string dateString = "";
            try
            {
                using (StreamReader sr = new StreamReader(licenseFileNamePath_generic))
                {
                    String line = sr.ReadLine();
                    this.license = Crypto.DecryptUsingKeyCombination(line);
                    Console.WriteLine("license:" + license);
                    line = sr.ReadLine();
                    dateString = Crypto.DecryptUsingKeyCombination(line);
                    // Parsed with the invariant culture to match the MM/dd/yyyy text that
                    // UpdateLicenseFile writes.
                    this.licenseEnddate = DateTime.Parse(dateString, cultureInfo);

                    Console.WriteLine("End date" + licenseEnddate.ToLongDateString());
                    line = sr.ReadLine();

                    // The identifier line is optional: a two-line file still counts as a
                    // successful read and leaves the stored identifier unchanged.
                    if (line != null)
                    {
                        this.computerUniqueIDFromLicenseFile = Crypto.DecryptUsingKeyCombination(line);

                    }



                    result = 1;

                }
            }
            catch (Exception e)
            {

                Console.WriteLine(e.Message);
                // license may already hold the decrypted first line when the date fails, so the
                // partial values are logged to help diagnosis.
                LicenseErrorMessageList.Add("Error reading license file :" + e.Message);
                LicenseErrorMessageList.Add("Date string :" + dateString);
                LicenseErrorMessageList.Add("License :" + license);
                errorsWithLicense = true;
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Writes a new license file. Use to update the license.
        /// </summary>
        public void UpdateLicenseFile()
        {
            Console.WriteLine("Updating licene file");

            // The delete sits outside the try block, so a failure here reaches the caller instead
            // of the error list.
            if (File.Exists(licenseFileNamePath_V2))
            {
                File.Delete(licenseFileNamePath_V2);
            }

            string uniqueId = Crypto.GetComputerUniqueIdentifer_V2();
            
            try
            {
                
                using (StreamWriter sw = new StreamWriter(licenseFileNamePath_V2))
                {

                    string enc = Crypto.EncrptUsingKeyCombination(license);

                    sw.WriteLine(enc);
                    // Only the date part is written, so any time of day in licenseEnddate is lost
                    // on the next read.
                    string stringRep_endDateOfLicense = this.licenseEnddate.ToString(dateTimeFormatForLicense, cultureInfo);

                    enc = Crypto.EncrptUsingKeyCombination(stringRep_endDateOfLicense);
                    sw.WriteLine(enc);

                    // The identifier is fetched fresh from Crypto, not copied from
                    // computerUniqueIDFromLicenseFile.
                    string strHostName = Crypto.GetComputerUniqueIdentifer_V2();
                    
                    enc = Crypto.EncrptUsingKeyCombination(strHostName);
                    sw.WriteLine(enc);
                }
                // Runs after the writer is disposed, so the file is closed before its access rules
                // change.
                ChangePermsionForEveryone(licenseFileNamePath_V2, false,true);


            }
            catch (Exception e)
            {
                Console.WriteLine("Error writing the licensekey file");
                LicenseErrorMessageList.Add("Error writing the licensekey file");
                LicenseErrorMessageList.Add(e.Message);
                

            }
        }
        private void getExeCreationDate()
        {
            try
            {
                // Starts at today's midnight; only an older database creation time can move it
                // earlier.
                DateTime earliest = DateTime.Today;



                Console.WriteLine("file created: "+ earliest);


                if (File.Exists(Configuration.pathToDB))
                {
                    DateTime fileCreationDate = File.GetCreationTime(Configuration.pathToDB);

                    Console.WriteLine("db file created: "+fileCreationDate);
                    int compare = fileCreationDate.CompareTo(earliest);

                    //if late is earlier than 0, meaning 
                    //fileCreationDate is older than earliest
                    if (compare<0)
                    {
                        earliest = fileCreationDate;
                    }
                }
                // If anything above throws, creationDateOfExe keeps its previous value, which
                // defaults to the time the class was first used.
                creationDateOfExe = earliest;

            }
            catch(Exception  e)
            {
                Console.WriteLine("Could not get creation date of exe");
                LicenseErrorMessageList.Add("Could not get creation date of exe");
                LicenseErrorMessageList.Add(e.Message);
                Console.WriteLine(e.Message);
                
            }
        }
        public static void ChangePermsionForEveryone(string directory, bool isFolder, bool add)
        {
            try
            {
                // The flag is cast to AccessControlType, where 0 is Allow and 1 is Deny.
                int addRemoveFlag = 0;
                if (add)
                {
                    addRemoveFlag = 0;
                }
                else
                {
                    addRemoveFlag = 1;
                }
                if (isFolder)
                {
                    DirectoryInfo dInfo = new DirectoryInfo(directory);
                    DirectorySecurity dSecurity = dInfo.GetAccessControl();
                    // A folder gets only the Everyone rule; the file branch below also adds a rule
                    // for the current user.
                    dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, (AccessControlType)addRemoveFlag));
                    dInfo.SetAccessControl(dSecurity);
                }
                else
                {
                    FileInfo dInfo = new FileInfo(directory);
                    FileSecurity dSecurity = dInfo.GetAccessControl();
                    dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, (AccessControlType)addRemoveFlag));
                    dInfo.SetAccessControl(dSecurity);
                    // The same security object is reused, so the second SetAccessControl applies
                    // both the Everyone rule and the current-user rule.
                    dSecurity.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl, (AccessControlType)addRemoveFlag));
                    dInfo.SetAccessControl(dSecurity);
                }
            }
            catch (Exception e)
            {
                // Failures are only printed; the caller gets no sign that the permissions were
                // left unchanged.
                Console.WriteLine(e.ToString());
               
            }

        }
        #region encap
        internal string GetLicenseEndDateAsStringWithCurrentCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // "d" is the short date pattern of the current culture, which is meant for display and
            // differs from the invariant format stored in the file.
            return licenseEnddate.ToString("d", culture);

        }
        internal void UpdateLicenseString(string keyuniquevalue)
        {
            // Only replaces the text; trial status changes after PreformLicenseChecks, and the
            // file changes after UpdateLicenseFile.
            this.license = keyuniquevalue;
            
        }
        internal string GetLicenseText()
        {
            return this.license;
        } 
        internal bool ComputerIDMissmatchExists()
        {
            return computeIDMissMatchExists;
        }
        internal bool IsExpired()
        {
            return this.expired;
        }
        internal bool IsTrialVersion()
        {
            return this.isTrialVersion;
        }
        internal List<string> GetListOfErrorMessages()
        {
            // Returns the live list, so entries added later show up in it and changes made by the
            // caller affect it.
            return LicenseErrorMessageList;
        }
        #endregion

    }
}
