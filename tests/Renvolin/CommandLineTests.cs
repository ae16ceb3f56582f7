using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Renvolin.ConfigurationNS;
using Renvolin.Database;
using Xunit;

namespace Tests.Renvolin
{
    /// <summary>
    /// The command-line mode: a JSON settings file given as the first argument.
    /// </summary>
    [Collection("static state")]
    public class CommandLineTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "cli_" + Guid.NewGuid().ToString("N"));

        public CommandLineTests()
        {
            Directory.CreateDirectory(dir);
            Config.appDataFolderPath = dir;
            Config.UpdateRootPath += IgnoreRootPath;
            DBsetup.PrepareDBforUse_startUp(false, Path.Combine(dir, "GarterelDB.sqlite"));
        }

        public void Dispose()
        {
            DBHelper.CloseConnectionDB(DBHelper.DBcontext1);
            Config.UpdateRootPath -= IgnoreRootPath;
            Config.RubricItemsCombined.Clear();
            Config.closeGarterelWhenAnalysisFinished = false;
            Config.UsernameBeginIdentifier = "_";
            Directory.Delete(dir, true);
        }

        private static void IgnoreRootPath(object sender, StringArgs e) { }

        [Fact]
        public void SettingsFile_MakesAssignmentRubricItemStudentsAndSettings_ThenStartsItsAction()
        {
            string settings = Path.Combine(dir, "settings.json");
            System.IO.File.WriteAllText(settings, @"{
  ""Assignment"": { ""Mode"": ""New"", ""Name"": ""Lab 3"" },
  ""RubricItem"": { ""Name"": ""Gear"", ""FileName"": ""gear.SLDPRT"", ""FilePath"": ""C:\\Users\\devuser\\source\\repos\\GarterelTests\\gear.SLDPRT"", ""PercentOfTotalGrade"": 100, ""isActive"": 1, ""Assignment_Id"": 7 },
  ""Students"": [ { ""FirstName"": ""Ada"", ""LastName"": ""Lovelace"", ""Email"": ""ada@example.edu"", ""Username"": ""alovelace"" } ],
  ""Configuration"": { ""RootPath"": ""C:\\Users\\devuser\\source\\repos\\GarterelTests\\lab3"", ""UsernameBeginIdentifier"": ""lab3_"" },
  ""action"": ""Analysis""
}");
            object startup = FormatterServices.GetUninitializedObject(typeof(StartupProcesses));
            MethodInfo processArgs = typeof(StartupProcesses).GetMethod("Process_Args", BindingFlags.NonPublic | BindingFlags.Instance);

            Exception e = Record.Exception(() => processArgs.Invoke(startup, new object[] { new[] { "Renvolin.exe", settings } }));

            // The action is the last step: it starts the job on MainWindow, whose WPF assembly Mono
            // does not have, so reaching it shows here as that failure.
            Assert.Contains("PresentationFramework", e?.InnerException?.Message);
            Assert.Equal("Lab 3", DBHelper.currentAssignmentName);
            RubricItemJoinFile item = Config.RubricItemsCombined.Single();
            Assert.Equal(("Gear", (long)DBHelper.CurrentAssignmentID, @"C:\Users\devuser\git\renvolin_tests\gear.SLDPRT"), (item.Name, item.Assignment_Id, item.FilePath));
            Assert.Equal("Ada", DBHelper.GetStudentDataUsingExtractedUserName("alovelace").FirstName);
            Assert.Equal((@"C:\Users\devuser\git\renvolin_tests\lab3", "lab3_", true), (Config.RootPath, Config.UsernameBeginIdentifier, Config.closeGarterelWhenAnalysisFinished));
        }
    }
}
