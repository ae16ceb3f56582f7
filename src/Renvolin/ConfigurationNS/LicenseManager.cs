/*
 * Loads, creates and saves the licence file in the program-data folder and keeps the current
 * licence in Config.gw_license. At start-up an existing file is read line by line and decrypted.
 * Otherwise a trial licence is created, ending 30 days after the database file's creation time,
 * and written out. UpdateLicenseFile replaces the file with encrypted lines for key, end date and
 * machine identifier and, when asked, installs the licence and raises LicenseInfoUpdated on the
 * WPF dispatcher. Config.programDataFolderPath and Config.pathToDB need to be set before this
 * runs.
 */
using System;
using System.IO;
using File = System.IO.File;
using System.Windows;
using Renvolin.Database;
using Renvolin.Utilities;

namespace Renvolin.ConfigurationNS
{
    class LicenseManager
    {

        /// <summary>
        /// Thirty days, zero hours, minutes and seconds.
        /// </summary>
        private static readonly TimeSpan timeLimitTrial = new TimeSpan(30, 0, 0, 0);

        private static readonly string licenseFileName_V2 = "licenseV2.Gw";

        /// <summary>
        /// Recomputed on each read, so it follows any later change to Config.programDataFolderPath.
        /// </summary>
        private static string License_path
        {
            get {

                return Path.Combine(Config.programDataFolderPath, LicenseManager.licenseFileName_V2 );
            }
        }

        public delegate void LicenseCheck();
        /// <summary>
        /// Raised only through NotifyLicenseInfoUpdated, which UpdateLicenseFile calls when
        /// set_as_config_license is true.
        /// </summary>
        public static event LicenseCheck LicenseInfoUpdated;

        /// <summary>
        /// This needs to be put in init component after the setup file
        /// </summary>
        internal static void ProcessLicenseInformationOnStartUp()
        {


            string? id = Crypto.GetComputerUniqueIdentifer_V2();

            // If reading or creating throws, the error is reported and Config.gw_license keeps its
            // earlier value; at start-up that is the default expired trial.
            try
            {
                if (File.Exists(License_path))
                {
                    Config.gw_license = ReadALicenseFile(License_path);
                }
                else
                {
                    Config.gw_license = CreateTrialVersion();
                }
            }
            catch (Exception er)
            {
                ErrorReporting.ReportError(er);
            }
        }




        private static LicenseV2 CreateTrialVersion()
        {
            LicenseV2 myLicense = new LicenseV2();
            Console.Write("License file does not exist");
            Console.Write("1st time run, or someone deleted the license file");

            // The "trial" prefix makes IsTrial true, whatever identifier follows it.
            myLicense.Key = "trial" + Crypto.GetComputerUniqueIdentifer_V2();
            // The end date is tied to when the database file was created, not to today. If that
            // file is 10 days old, the new trial has 20 days left, even after the licence file is
            // deleted and created again.
            myLicense.Set_EndDate_For_Trial_Version( GetDBCreationDate().Add(timeLimitTrial) );
            // Written at once, without installing or notifying; ProcessLicenseInformationOnStartUp
            // assigns the returned licence itself.
            LicenseManager.UpdateLicenseFile(myLicense);



            return myLicense;
        }

        /// <summary>
        /// Falls back to the current time when the database file is missing or its timestamp can't
        /// be read, so that trial gets the full 30 days from now.
        /// </summary>
        private static DateTime GetDBCreationDate()
        {
            DateTime t1 = DateTime.Now;
          

            try {

                if (File.Exists(Config.pathToDB))
                {
                    t1 = File.GetCreationTime(Config.pathToDB);
                }
            } catch (Exception er)
            {
                ErrorReporting.ReportError(er);
            }

            return t1;
        }

        /// <summary>
        /// Reads only the first two lines, key then end date; the third line that UpdateLicenseFile
        /// writes, the machine identifier, is not read here.
        /// </summary>
        private static LicenseV2 ReadALicenseFile(string license_path)
        {
            LicenseV2 myLicense = new LicenseV2();
            try
            {
                using (StreamReader f = new StreamReader(license_path))
                {

                    myLicense.Key = R_D(f);
                    myLicense.SetEndDate_AsString(R_D(f));
                }
            }
            catch (Exception ee)
            {
                // Any failure to read, decrypt or parse the file lands here. The returned licence
                // keeps whatever was set before the failure; for example, a key that was read with
                // an unparsed date still has the default past end date and counts as expired.
                ProcessLicenseFileReadError(ee, myLicense);
            }

            return myLicense;
        }

        private static string R_D(StreamReader f)
        {
            return Crypto.Decrypt(f.ReadLine() );
        }

        private static void ProcessLicenseFileReadError(Exception ee, LicenseV2 myLicense)
        {
            myLicense.Messages.Add("Error reading license file :" + ee.Message );
            myLicense.Messages.Add("Date string :" + myLicense.EndDate );
            myLicense.Messages.Add("License :" + myLicense.Key );
            myLicense.Errors = true;
            ErrorReporting.ReportError(ee);
        }

        /// <summary>
        /// The old file is deleted outside the try, so a failure there propagates to the caller. A
        /// failed write is only recorded in Messages; no licence file then remains, and the next
        /// start-up creates a trial. The licence is still installed when requested, even after a
        /// failed write.
        /// </summary>
        public static void UpdateLicenseFile(LicenseV2 myLicense, bool set_as_config_license = false)
        {
            if (File.Exists(License_path))
            {
                File.Delete(License_path);
            }
            string? id = Crypto.GetComputerUniqueIdentifer_V2();

            try
            {
                using (StreamWriter f = new StreamWriter(License_path))
                {
                    W_and_E(f, myLicense.Key);
                    W_and_E(f, myLicense.GetEndDate_String() );
                    W_and_E(f, Crypto.GetComputerUniqueIdentifer_V2() );
                }
                // Grants full control of the licence file to the Everyone group and to the current
                // user (add true maps to Allow).
                LicenseManager.ChangePermsionForEveryone(License_path, false, true);
            }
            catch (Exception er)
            {
                myLicense.Messages.Add("Error writing the licensekey file");
                myLicense.Messages.Add(er.Message);
                ErrorReporting.ReportError(er);
            }

            if (set_as_config_license)
            {
                Config.gw_license = myLicense;
                NotifyLicenseInfoUpdated();
            }
        }

        /// <summary>
        /// Kept apart from UpdateLicenseFile: it names WPF's Application, which fails at the first call
        /// of a method naming it where WPF is absent (Mono).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void NotifyLicenseInfoUpdated()
        {
            // Dispatcher.Invoke runs the handlers on the UI thread and blocks the caller until
            // they return.
            Application.Current.Dispatcher.Invoke(LicenseInfoUpdated);
        }

        private static void W_and_E(StreamWriter f, string text)
        {
            f.WriteLine(Crypto.Encrpt(text));
        }

        /// <summary>
        /// add true gives AccessControlType 0, which is Allow; false gives 1, which is Deny. For a
        /// folder only the Everyone rule is applied. Every exception is caught and ignored, so the
        /// caller gets no result either way.
        /// </summary>
        public static void ChangePermsionForEveryone(string directory, bool isFolder, bool add)
        {
            //Security set to public for ALL machines on the network
            try
            {
                int addval = 0;
                if (add)
                {
                    addval = 0;
                }
                else
                {
                    addval = 1;
                }

                if (isFolder)
                {
                    DirectoryInfo folderInfo = new DirectoryInfo(directory);
                    System.Security.AccessControl.DirectorySecurity sec = folderInfo.GetAccessControl();
                    sec.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null), System.Security.AccessControl.FileSystemRights.FullControl, (System.Security.AccessControl.AccessControlType)addval));
                    folderInfo.SetAccessControl(sec);
                }
                else
                {
                    FileInfo info = new FileInfo(directory);
                    System.Security.AccessControl.FileSecurity fSecurity = info.GetAccessControl();
                    fSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null), (System.Security.AccessControl.FileSystemRights)System.Security.AccessControl.FileSystemRights.FullControl, (System.Security.AccessControl.AccessControlType)addval));
                    info.SetAccessControl(fSecurity);

                    // Set Access for the current user.
                    fSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(
                        System.Security.Principal.WindowsIdentity.GetCurrent().User,
                        System.Security.AccessControl.FileSystemRights.FullControl,
                        (System.Security.AccessControl.AccessControlType)addval));

                    // The current-user rule is added to the same security object after the first
                    // save, so this second save writes both rules.
                    info.SetAccessControl(fSecurity);
                }
            }
            catch (Exception) { }
        }
    }
}
