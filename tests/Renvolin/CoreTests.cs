/*
 * Checks user name extraction, the licence file and its status text, saved settings and the JSON
 * files written to the desktop folder, all through static Config state. The constructor points the
 * program data and app data folders at a fresh temp folder and sets XDG_DESKTOP_DIR to it, so
 * licence, settings and desktop files all land there. Dispose removes the handler and the
 * variable, resets the identifiers, the regex flag, the licence and the rubric items, and deletes
 * the folder.
 */
using System;
using System.IO;
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.Database;
using Renvolin.Utilities;
using Xunit;

namespace Tests.Renvolin
{
    /// <summary>
    /// User names from file names, the licence file and its status text, the saved settings and the
    /// JSON files that the hidden log actions write to the desktop folder.
    /// </summary>
    [Collection("static state")]
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// A new instance per test gives each test an empty folder, so no licence or settings file
        /// is left from another test.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "core_" + Guid.NewGuid().ToString("N"));

        public CoreTests()
        {
            Directory.CreateDirectory(dir);
            Config.programDataFolderPath = dir;
            Config.appDataFolderPath = dir;
            Config.pathToDB = Path.Combine(dir, "none.sqlite");
            Config.UseRegularExpression = false;
            // A no-op handler stays subscribed to UpdateRootPath while the test runs and is
            // removed in Dispose.
            Config.UpdateRootPath += IgnoreRootPath;
            // The test that reads jsonConfig.json from this folder relies on the desktop folder
            // following XDG_DESKTOP_DIR.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", dir);
        }

        public void Dispose()
        {
            Config.UpdateRootPath -= IgnoreRootPath;
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
            Config.RubricItemsCombined.Clear();
            Config.UsernameBeginIdentifier = "_";
            Config.UsernameEndIdentifier = "_";
            Config.UseRegularExpression = false;
            Config.gw_license = new LicenseV2();
            Directory.Delete(dir, true);
        }

        private static void IgnoreRootPath(object sender, StringArgs e) { }

        /// <summary>
        /// Rows traced. HW1_ matches hw1_ regardless of case, and the text up to the next
        /// underscore comes back lowercased as jdoe. In hw1_jdoe.SLDPRT no underscore follows, so
        /// the name runs to the extension. With "-", asmith-hw1 gives asmith. The regex keeps JDoe
        /// as matched, and when it finds no underscore the lowercased name without its extension,
        /// jdoehw1, is returned.
        /// </summary>
        [Theory]
        [InlineData("hw1_", "_", false, "", "HW1_JDoe_part.SLDPRT", "jdoe")]
        [InlineData("hw1_", "_", false, "", "hw1_jdoe.SLDPRT", "jdoe")]
        [InlineData("", "-", false, "", "asmith-hw1.sldasm", "asmith")]
        [InlineData("_", "_", true, "^[^_]+(?=_)", "JDoe_hw1.SLDPRT", "JDoe")]
        [InlineData("_", "_", true, "^[^_]+(?=_)", "JDoeHw1.SLDPRT", "jdoehw1")]
        public void ExtractUserName_UsesIdentifiersOrRegularExpression(string begin, string end, bool regex, string syntax, string file, string expected)
        {
            Config.UsernameBeginIdentifier = begin;
            Config.UsernameEndIdentifier = end;
            Config.UseRegularExpression = regex;
            Config.RegularExpressionSyntax = syntax;

            Assert.Equal(expected, AssignmentHelper.ExtractUserName(file));
        }

        [Fact]
        public void LicenseManager_WritesTrialAndReadsItBack()
        {
            // With no licence file in the temp folder, the first call writes a trial licence. The
            // second, on a blank licence, reads that file back.
            LicenseManager.ProcessLicenseInformationOnStartUp();
            string licensePath = Path.Combine(dir, "licenseV2.Gw");
            LicenseV2 created = Config.gw_license;

            Config.gw_license = new LicenseV2();
            LicenseManager.ProcessLicenseInformationOnStartUp();

            // The trial key is "trial" plus the machine identifier, and the end date is 30 days
            // from today.
            Assert.Equal("trial" + Crypto.GetComputerUniqueIdentifer_V2(), Config.gw_license.Key);
            Assert.Equal(created.Key, Config.gw_license.Key);
            Assert.Equal(DateTime.Now.AddDays(30).Date, Config.gw_license.EndDate);
            Assert.True(Config.gw_license.IsTrial && !Config.gw_license.Expired && !Config.gw_license.Errors);
            // Yet the file does not hold the word trial as plain text.
            Assert.DoesNotContain("trial", System.IO.File.ReadAllText(licensePath));
        }

        [Fact]
        public void StatusLong_GivesTheTrialEndDate()
        {
            // A licence built from a key and an end date string.
            Config.gw_license = new LicenseV2("trial", "12/31/2099");

            // The status text has two spaces before the date.
            Assert.Contains("Trial License end date is  12/31/2099", Config.gw_license.Status_Long());
        }

        [Fact]
        public void WriteJson_WritesToTheDesktopFolder()
        {
            Config.RubricItemsCombined.Add(new RubricItemJoinFile { Name = "Bracket" });

            Config.WriteJsonConfigToDeskTop();
            // Config writes jsonConfig.json, and RubricItemJoinFile writes one file named after
            // each item, here Bracket_gw.json, which deserializes back to the same name.
            RubricItemJoinFile.WriteJsonConfigToDeskTop();

            Assert.True(System.IO.File.Exists(Path.Combine(dir, "jsonConfig.json")));
            Assert.Equal("Bracket", RubricItemJoinFile.DeserializeObject(System.IO.File.ReadAllText(Path.Combine(dir, "Bracket_gw.json"))).Name);
        }

        [Fact]
        public void LicenseManager_TamperedFileGivesExpiredLicense()
        {
            // A licence file written as two plain lines, not through LicenseManager, is read with
            // errors and treated as expired.
            System.IO.File.WriteAllLines(Path.Combine(dir, "licenseV2.Gw"), new[] { "full-key", "12/31/2099" });

            LicenseManager.ProcessLicenseInformationOnStartUp();

            Assert.True(Config.gw_license.Errors);
            Assert.True(Config.gw_license.Expired);
        }

        [Fact]
        public void PersistentData_SavesAndReadsSettings()
        {
            Config.UsernameBeginIdentifier = "hw2_";
            Config.DoGradeDrawingFiles = false;
            Config.EditTimeMinValueAllowed = 7.5;
            // Settings are saved in the constructor's folder, then changed, so the read has to
            // restore them.
            PersistentData.Save_saveable_configurations_to_file();

            Config.UsernameBeginIdentifier = "x";
            Config.DoGradeDrawingFiles = true;
            Config.EditTimeMinValueAllowed = 10;
            PersistentData.Read_saveable_configurations_from_file();

            Assert.Equal(("hw2_", false, 7.5), (Config.UsernameBeginIdentifier, Config.DoGradeDrawingFiles, Config.EditTimeMinValueAllowed));
            // Dispose does not reset these two settings, so the test puts them back itself.
            Config.DoGradeDrawingFiles = true;
            Config.EditTimeMinValueAllowed = 10;
        }
    }
}
