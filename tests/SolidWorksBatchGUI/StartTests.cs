/*
 * Exercises the grading application's start-up against real side effects: a new SQLite file in a
 * per-test temporary folder, the main window with its handle created, a web server on a loopback
 * port, and the separator arrays that user names are cut with. The tests write static
 * Configuration and DbHelperEF state, so the class joins the "static state" collection and runs
 * one test at a time. Tests put back the settings they change. The constructor creates the folder,
 * and Dispose closes the static database connection before deleting that folder and all its
 * contents.
 */
extern alias swbatch;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using swbatch::SolidWorksBatchGUI;
using swbatch::SolidWorksBatchGUI.SqliteEF;
using Assignment = swbatch::SolidWorksBatchGUI.Assignment;
using WebServices;
using Xunit;

namespace Tests.SolidWorksBatchGUI
{
    /// <summary>
    /// SolidWorksBatchGUI's start: its database (DbHelperEF), its main window, the web site it asks
    /// for updates and licences (the stand-in stubs/WebServices), and the user-name rule.
    /// </summary>
    [Collection("static state")]
    public class StartTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no dashes) gives each test instance a folder of its
        /// own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "swb_" + Guid.NewGuid().ToString("N"));

        public StartTests() => Directory.CreateDirectory(dir);

        public void Dispose()
        {
            DbHelperEF.CloseDatabaseConnection();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Returns the Name column in the table's row order, so the array comparisons below also
        /// check order.
        /// </summary>
        private static string[] ActiveAssignments(DbHelperEF db) =>
            db.GetListOfAssignmentsAsDataTable().Rows.Cast<DataRow>().Select(r => (string)r["Name"]).ToArray();

        [Fact]
        public void NewDatabaseTakesAssignmentsThatAreAddedRenamedAndDeleted()
        {
            Configuration.pathToDB = Path.Combine(dir, "GarterelDB.sqlite");
            var db = new DbHelperEF();
            Assert.Contains("Created a new database", db.PrepareDBforUse());
            db.AddOneAssignmentIfNonExist();
            // The second call checks that the default assignment is added only once.
            db.AddOneAssignmentIfNonExist();
            Assert.Equal(new[] { "Default Assignment" }, ActiveAssignments(db));

            DbHelperEF.AddAssignmentWithName("HW1");
            // Rows[1] is HW1 because the default assignment was added first, and the rename below
            // acts on this selection.
            db.SelectActiveAssignment(Convert.ToInt32(db.GetListOfAssignmentsAsDataTable().Rows[1]["IdAssignment"]));
            DbHelperEF.UpdateAssignmentName("HW1 renamed");
            Assert.Equal(new[] { "Default Assignment", "HW1 renamed" }, ActiveAssignments(db));
            Configuration.RubricItemsCombined.Add(new RubricItemJoinFile() { Name = "Part", FilePath = "part.SLDPRT", isActive = 1 });
            // Saves the new rubric item under the selected HW1 assignment, whose id is 2.
            db.UpdateAssignmentInformation();
            DbHelperEF.DeleteAssignment();
            // The main window's combo box then saves the selected assignment: the deleted one's
            // rubric item stays with it.
            db.UpdateAssignmentInformation();
            // After the delete, the current assignment is back to id 1 and the combined rubric
            // list is empty.
            Assert.Equal((1, 0), (DbHelperEF.CurrentAssignmentID, Configuration.RubricItemsCombined.Count));
            // AsNoTracking reads the stored row rather than the context's tracked copy, so this
            // shows that the item still points at the deleted assignment 2.
            Assert.Equal(2L, DbHelperEF.DBcontext.RubricItems.AsNoTracking().Single().Assignment_Id);
            Assert.Equal(new[] { "Default Assignment" }, ActiveAssignments(db));

            // On the next start the file is kept as it is.
            DbHelperEF.CloseDatabaseConnection();
            // The connection was closed first, so this opens the existing file. The empty result
            // means nothing was created.
            Assert.Equal("", new DbHelperEF().PrepareDBforUse());
            Assert.Equal(new[] { "Default Assignment" }, ActiveAssignments(db));
        }

        /// <summary>
        /// Needs a display (build-and-test.sh runs the tests under xvfb-run). The window is not
        /// shown, so its Load (licence, command line) does not run.
        /// </summary>
        [Fact]
        public void MainWindowStartsOnTheDefaultAssignmentWhichRefusesRenameAndDelete()
        {
            // Mono's application data and desktop folders follow these variables.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Directory.CreateDirectory(Path.Combine(dir, "Desktop")).FullName);
            try
            {
                using (MainForm form = new MainForm())
                {
                    // Reading Handle creates the window handle without showing the form.
                    IntPtr handle = form.Handle;
                    List<string> log = new List<string>();
                    // Collects status messages in a list so the refusals can be checked.
                    form.updateStatusD = log.Add;
                    Assert.StartsWith(Path.Combine(dir, "config"), Configuration.pathToDB);
                    Assert.Equal("Default Assignment", form.Controls.Find("comboBox1", true)[0].Text);

                    foreach (string handler in new[] { "button2_Click", "button3_Click" })
                    {
                        // The click handlers are private, so they are called by reflection with a
                        // null sender. The log checks below tie them to rename and delete.
                        typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    }
                    Assert.Contains(log, l => l.Contains("Cannot rename the default assignment"));
                    Assert.Contains(log, l => l.Contains("Cannot delete the default assignment"));
                    Assert.Equal(new[] { "Default Assignment" }, ActiveAssignments(form.dataBaseHelper));
                }
            }
            finally
            {
                // Copied to a list first, because closing a form removes it from OpenForms.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    open.Close();
                }
                // Null removes the variables, so later tests see the usual folders.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
            }
        }

        [Theory]
        [InlineData("400", "A new version of Garterel is available. Version: 400")]
        [InlineData("318", "")]
        public void UpdateCheckAndRegistrationAskTheWebSite(string newestBuild, string notice)
        {
            // Port 0 lets the system pick a free port. The listener is stopped so that the web
            // server can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string savedServer = Configuration.targetServer;
            Configuration.targetServer = "http://localhost:" + port;
            WebServer server = new WebServer(newestBuild);
            server.Start(port);
            try
            {
                // Takes the first reply line starting "A new", or "" if there is none. With 400
                // the notice names that version, and with 318 there is no notice.
                Assert.Equal(notice, new CheckForUpdates().QueryServerForUpdates().Split('\n').FirstOrDefault(l => l.StartsWith("A new")) ?? "");

                // The licence server refuses every key, and the licence stays as it was.
                string licence = Configuration.GWLicense.GetLicenseText();
                // The reply ends with the server's Refusal text.
                Assert.EndsWith(WebServer.Refusal, LicenseServerChecker.RegisterANewLicense("ABCD-1234"));
                Assert.Equal(licence, Configuration.GWLicense.GetLicenseText());
            }
            finally
            {
                server.Stop();
            }
            // With the server stopped, the same query returns this fixed message instead of
            // throwing.
            Assert.Equal("Unable to check for updates", new CheckForUpdates().QueryServerForUpdates());
            Configuration.targetServer = savedServer;
        }

        [Theory]
        [InlineData("hw1_jdoe_part.SLDPRT", new[] { "_" }, new[] { "_" }, "jdoe")]
        [InlineData("HW1-JDoe_part.SLDPRT", new[] { "_", "-" }, new[] { "_" }, "jdoe")]
        [InlineData("jdoe.SLDPRT", new[] { "hw1_" }, new[] { "_" }, "jdoe")]
        public void UserNameLiesBetweenTheSeparators(string fileName, string[] begin, string[] end, string userName)
        {
            // Saved here and put back in finally, since other tests read these static arrays.
            string[] savedBegin = Configuration.beginninguserNameSeperatorArray, savedEnd = Configuration.endinguserNameSeperatorArray;
            Configuration.beginninguserNameSeperatorArray = begin;
            Configuration.endinguserNameSeperatorArray = end;
            try
            {
                // For "HW1-JDoe_part.SLDPRT", either "_" or "-" starts the name and "_" ends it,
                // giving "JDoe", which comes back as "jdoe". For "jdoe.SLDPRT", neither separator
                // occurs, and the name is the file name without its extension.
                Assert.Equal(userName, Assignment.extractUserName(fileName));
            }
            finally
            {
                Configuration.beginninguserNameSeperatorArray = savedBegin;
                Configuration.endinguserNameSeperatorArray = savedEnd;
            }
        }
    }
}
