using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Renvolin.ConfigurationNS;
using Renvolin.Database;
using Renvolin.DataProcessing;
using Xunit;
using LicenseManager = Renvolin.ConfigurationNS.LicenseManager;

namespace Tests.Renvolin
{
    /// <summary>
    /// The command-line mode: a JSON settings file given as the first argument.
    /// </summary>
    [Collection("static state")]
    public class CommandLineTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "cli_" + Guid.NewGuid().ToString("N"));
        private readonly string programData = Config.programDataFolderPath;

        public CommandLineTests()
        {
            Directory.CreateDirectory(dir);
            Config.appDataFolderPath = dir;
            // As the startup sets the desktop folder before it reads the settings file; no handler
            // is subscribed to the root path's update event here.
            Config.RootPath = dir;
            DBsetup.PrepareDBforUse_startUp(false, Path.Combine(dir, "GarterelDB.sqlite"));
        }

        public void Dispose()
        {
            DBHelper.CloseConnectionDB(DBHelper.DBcontext1);
            Config.RubricItemsCombined.Clear();
            Config.closeGarterelWhenAnalysisFinished = false;
            Config.programDataFolderPath = programData;
            Config.gw_license = new LicenseV2();
            Config.UsernameBeginIdentifier = "_";
            Directory.Delete(dir, true);
        }

        private static object ProcessArgs(object startup, string settings) =>
            typeof(StartupProcesses).GetMethod("Process_Args", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(startup, new object[] { new[] { "Renvolin.exe", settings } });

        /// <summary>
        /// The UI thread's queue: a worker's completion waits here until the test runs it, as the
        /// window's message loop would after the startup.
        /// </summary>
        private sealed class UIQueue : SynchronizationContext
        {
            internal readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();
            public override void Post(SendOrPostCallback d, object state) => Posted.Add(() => d(state));
        }

        [Fact]
        public void SettingsFile_MakesAssignmentRubricItemStudentsAndSettings()
        {
            string settings = Path.Combine(dir, "settings.json");
            System.IO.File.WriteAllText(settings, @"{
  ""Assignment"": { ""Mode"": ""New"", ""Name"": ""Lab 3"" },
  ""RubricItem"": { ""Name"": ""Gear"", ""FileName"": ""gear.SLDPRT"", ""FilePath"": ""C:\\Users\\devuser\\source\\repos\\GarterelTests\\gear.SLDPRT"", ""PercentOfTotalGrade"": 100, ""isActive"": 1, ""Assignment_Id"": 7 },
  ""Students"": [ { ""FirstName"": ""Ada"", ""LastName"": ""Lovelace"", ""Email"": ""ada@example.edu"", ""Username"": ""alovelace"" } ],
  ""Configuration"": { ""RootPath"": ""C:\\Users\\devuser\\source\\repos\\GarterelTests\\lab3"", ""UsernameBeginIdentifier"": ""lab3_"" },
  ""action"": ""Analysis""
}");
            ProcessArgs(FormatterServices.GetUninitializedObject(typeof(StartupProcesses)), settings);

            Assert.Equal("Lab 3", DBHelper.currentAssignmentName);
            RubricItemJoinFile item = Config.RubricItemsCombined.Single();
            Assert.Equal(("Gear", (long)DBHelper.CurrentAssignmentID, @"C:\Users\devuser\git\renvolin_tests\gear.SLDPRT"), (item.Name, item.Assignment_Id, item.FilePath));
            Assert.Equal("Ada", DBHelper.GetStudentDataUsingExtractedUserName("alovelace").FirstName);
            Assert.Equal((@"C:\Users\devuser\git\renvolin_tests\lab3", "lab3_", true), (Config.RootPath, Config.UsernameBeginIdentifier, Config.closeGarterelWhenAnalysisFinished));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SettingsFileAnalysis_StartsOnceTheLicenceIsRead_AndAnExpiredLicenceRefusesIt(bool expired)
        {
            Config.programDataFolderPath = dir;
            if (expired)
            {
                // The program's own trial, past its end date.
                LicenseManager.ProcessLicenseInformationOnStartUp();
                Config.gw_license.Set_EndDate_For_Trial_Version(DateTime.Today.AddDays(-1));
                LicenseManager.UpdateLicenseFile(Config.gw_license);
            }
            Config.gw_license = new LicenseV2();
            string settings = Path.Combine(dir, "settings.json");
            System.IO.File.WriteAllText(settings, @"{ ""Assignment"": { ""Mode"": ""New"", ""Name"": ""Lab 4"" }, ""Configuration"": { }, ""action"": ""Analysis"" }");
            object startup = FormatterServices.GetUninitializedObject(typeof(StartupProcesses));
            SynchronizationContext previous = SynchronizationContext.Current;
            var ui = new UIQueue();
            SynchronizationContext.SetSynchronizationContext(ui);
            try
            {
                // The startup's order: the licence worker starts, then the settings file is read.
                typeof(StartupProcesses).GetMethod("CheckLicense_CheckForUpdates_onNewWorkerThread", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(startup, null);
                ProcessArgs(startup, settings);
                Assert.True(ui.Posted.TryTake(out Action licenceRead, TimeSpan.FromMinutes(2)));

                // The action starts the job on MainWindow, whose WPF assembly Mono does not have, so
                // reaching it shows here as that failure; the job first checks the licence now read.
                Assert.Contains("PresentationFramework", Record.Exception(licenceRead)?.Message);
                Assert.Equal(expired, new Analysis().CheckLicenseBeforeDataCollectionStarts());
                ((StartupProcesses)startup).Dispose();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
