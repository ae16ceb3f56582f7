/*
 * Drives the batch grader's main window end to end. JobsFixture copies the hw4 sample files into a
 * temp root and points the config and desktop folders there. It then builds the window with its
 * trial licence, adds the HW4 assignment with one rubric item and late-penalty settings, and runs
 * Start once, keeping the log, the ETA texts, the workbook path and the names list. JobsTests
 * shares that fixture: its tests either read what that run stored, or add their own assignment,
 * run handlers through Run and select HW4 again in a finally block, so later tests see the same
 * state. Run invokes private handlers by reflection and pumps messages until the collection and
 * export workers are idle. The collection attribute keeps other classes from changing the static
 * configuration at the same time.
 */
extern alias swbatch;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ClosedXML.Excel;
using swbatch::SolidWorksBatchGUI;
using swbatch::SolidWorksBatchGUI.SqliteEF;
using Xunit;
using static Tests.Renvolin.AnalysisTests;
using assignmentTypes_e = swbatch::Renvolin.Data.assignmentTypes_e;
using Assignment = swbatch::SolidWorksBatchGUI.SqliteEF.Assignment;
using File = swbatch::SolidWorksBatchGUI.SqliteEF.File;
using License = swbatch::SolidWorksBatchGUI.License;

namespace Tests.SolidWorksBatchGUI
{
    /// <summary>
    /// SolidWorksBatchGUI's main window on a fresh database with the program's own trial licence,
    /// and an assignment whose rubric item has a correct-answer file; Analysis > Start has run once
    /// on a root folder of students' files, with the export it chains.
    /// </summary>
    public class JobsFixture : IDisposable
    {
        /// <summary>
        /// Sample inputs beside the test assembly: ana holds the hw4 students' files, and sw holds
        /// the correct-answer part and the hw5 part and assembly.
        /// </summary>
        internal static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        /// <summary>
        /// Unique per fixture; it also serves as the program data folder, so the licence file is
        /// written here.
        /// </summary>
        internal readonly string Dir = Path.Combine(Path.GetTempPath(), "swbjobs_" + Guid.NewGuid().ToString("N"));
        internal string Root => Path.Combine(Dir, "hw4");
        internal readonly MainForm Form;
        /// <summary>
        /// Filled by the window's status and ETA delegates; tests note Log.Count before a job and
        /// read only the lines it added.
        /// </summary>
        internal readonly List<string> Log = new List<string>(), Eta = new List<string>();
        /// <summary>
        /// The status bar's texts during the fixture's collection.
        /// </summary>
        internal readonly string[] FirstEta;
        /// <summary>
        /// Id of the assignment the fixture's run filled; tests that switch to another assignment
        /// select this one again when done.
        /// </summary>
        internal readonly int Hw4;
        /// <summary>
        /// Path of the workbook written by the export that the first Start chained.
        /// </summary>
        internal readonly string Workbook;
        /// <summary>
        /// Lines of names.dat in the config folder: the paths of the files the export wrote, in the
        /// order the export test checks.
        /// </summary>
        internal readonly string[] Names;

        public JobsFixture()
        {
            Directory.CreateDirectory(Root);
            // Each file keeps its name, because the user names the tests expect are parsed from
            // these names.
            foreach (string file in Directory.GetFiles(Path.Combine(Data, "ana"), "hw4_*"))
            {
                System.IO.File.Copy(file, Path.Combine(Root, Path.GetFileName(file)));
            }
            // A drawing of carol's, saved by another name than her part.
            System.IO.File.WriteAllText(Path.Combine(Root, "hw4_carol_bracket.SLDDRW"), "{ \"type\": \"drawing\", \"summary\": { \"savedBy\": \"erin\", " +
                "\"createDate\": \"2024-02-01 11:00:00\", \"saveDate\": \"2024-02-01 11:10:00\" } }");
            // Mono's application data and desktop folders follow these variables.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Dir, "config"));
            // CreateDirectory returns the new folder, so the variable gets its full path and the
            // folder exists before the window looks for it.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Directory.CreateDirectory(Path.Combine(Dir, "Desktop")).FullName);
            Form = new MainForm();
            // Reading Handle creates the window's handle, which controls need before workers can
            // post back to the window's thread.
            IntPtr handle = Form.Handle;
            // What Form1_Load and backgroundWorker2 do, without the test runner's command line.
            MainForm.formMain = Form;
            // Status and ETA texts go to the lists as well, so tests can assert on them.
            Form.updateStatusD = Log.Add;
            Form.etaStatusD = Eta.Add;
            Configuration.programDataFolderPath = Dir;
            // Runs after the program data folder is set, so the trial licence file is created in
            // Dir, where the licence test later deletes it.
            Configuration.GWLicense.ProcessLicenseInformationOnStartUp();

            DbHelperEF.AddAssignmentWithName("HW4");
            // Selecting HW4 makes it the active assignment, which the rubric item and late
            // settings below are stored with.
            Hw4 = Select("HW4");
            // All five checks weigh 20 %, with partial credit for centre of mass: one of its three
            // coordinates passing gives 20 / 3 = 6.67, which is where the grade test's 66.67 and
            // 13.33 come from.
            Configuration.RubricItemsCombined.Add(new RubricItemJoinFile()
            {
                Name = "Bracket", FilePath = Path.Combine(Data, "sw", "bracket.SLDPRT"), isActive = 1, PercentOfTotalGrade = 100,
                DoCompareVolume = 1, VolumeErrorAllowed = 1, VolumePercentOfGrade = 20, DoCompareMaterial = 1, MaterialPercentOfGrade = 20,
                DoCompareShape = 1, ShapePercentOfGrade = 20, UsePartialCredit = 0, DoCompareCenterOfMass = 1, CenterOfMassPercentOfGrade = 20,
                CenterOfMassPartialCredit = 1, UseRangeErrorForCenterOfMass = 1, CenterOfMassRangeErrorAllowed = 0.001,
                CheckFullyDefinedSketches = 1, FullyDefinedSketchPercentOfGrade = 20
            });
            // Files saved after the due date lose 25 % of their grade: a grade of 13.33 becomes
            // 10.00 after a 3.33 penalty.
            Configuration.CheckIfLate = true;
            Configuration.AssignmentDueDateForLateCheck = new DateTime(2024, 2, 1, 12, 0, 0);
            Configuration.LatePenaltyPercentage = 25;
            // Stores the rubric item and these settings for HW4; the tests later read the item
            // back from the database with its analysed values.
            Form.dataBaseHelper.UpdateAssignmentInformation();

            Configuration.rootPath = Root;
            Configuration.selectedAssignmentType = assignmentTypes_e.swFile;
            Configuration.ExportCSVFiles = true;
            // Both name checks feed the saved-by sections of the plagiarism sheet.
            Configuration.checkInconsistentSavedByName = Configuration.checkDuplicateSavedByNameDifferentStudents = true;
            // Files created before this time are listed under 'Files created before' on the
            // plagiarism sheet.
            Configuration.oldestAllowedCreationDate = new DateTime(2024, 2, 1, 10, 0, 0);
            // Start collects the files and then chains the export; Run returns only when both
            // workers are idle, so the outputs read below exist.
            Run("startToolStripMenuItem_Click");
            Workbook = Configuration.combinedOutputFiles;
            // Copied now because later jobs append to Eta.
            FirstEta = Eta.ToArray();
            Names = System.IO.File.ReadAllLines(Path.Combine(Dir, "config", "SWGrader", "names.dat"));
        }

        /// <summary>
        /// Selects the assignment of that name as the combo box does; returns its id.
        /// </summary>
        internal int Select(string name)
        {
            // Single throws when no assignment, or more than one, has the name, so each test adds
            // an assignment with a name of its own.
            int id = (int)DbHelperEF.DBcontext.Assignments.Single(a => a.Name == name).IdAssignment;
            Form.dataBaseHelper.SelectActiveAssignment(id);
            return id;
        }

        /// <summary>
        /// Calls a menu or button handler of the main window, then runs its message loop until the
        /// workers it started (collection, then the export it chains) are done.
        /// </summary>
        internal void Run(params string[] handlers)
        {
            // The workers report back to the window's thread, as under Application.Run.
            SynchronizationContext context = SynchronizationContext.Current;
            // A BackgroundWorker raises its progress and completion events through the context
            // current when it starts, so with this context they queue for this thread and run in
            // the DoEvents loop below rather than on pool threads.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            foreach (string handler in handlers)
            {
                // The handlers are private, hence reflection; each gets a null sender and empty
                // args, as from a click, and all of them run before any message is pumped.
                typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { null, EventArgs.Empty });
            }
            // The export worker is a private field; a collection chains into it, so both workers
            // must be idle before Run returns.
            var export = (BackgroundWorker)typeof(MainForm).GetField("ReExportSavedDataWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
            DateTime end = DateTime.Now.AddMinutes(5);
            // The do-while pumps at least once, so work that a handler only posted is still
            // processed.
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            while ((Form.backgroundWorker1.IsBusy || export.IsBusy) && DateTime.Now < end);
            // The loop stops after five minutes at most, and the assertion then fails instead of
            // hanging. The old context is restored first, so a failure does not leave the WinForms
            // context on the test thread.
            SynchronizationContext.SetSynchronizationContext(context);
            Assert.False(Form.backgroundWorker1.IsBusy || export.IsBusy);
        }

        public void Dispose()
        {
            // ToList copies the open forms first, because closing a form removes it from the
            // collection being enumerated.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                open.Close();
            }
            Form.Dispose();
            DbHelperEF.CloseDatabaseConnection();
            MainForm.formMain = null;
            Configuration.ExportCSVFiles = Configuration.CheckIfLate = false;
            Configuration.checkInconsistentSavedByName = Configuration.checkDuplicateSavedByNameDifferentStudents = false;
            Configuration.selectedAssignmentType = assignmentTypes_e.swFile;
            // Setting a variable to null removes it from the process environment, so later classes
            // get the default folders.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// The main window's jobs: Analysis > Start on each assignment type (SWGrader on the SolidWorks
    /// stand-in, DbHelperEF), the export it chains (GraderProcessor, CheckForCheating), Stop, the
    /// licence check and the settings file.
    /// </summary>
    [Collection("static state")]
    public class JobsTests : IClassFixture<JobsFixture>
    {
        private readonly JobsFixture fx;

        public JobsTests(JobsFixture fixture)
        {
            fx = fixture;
        }

        /// <summary>
        /// AsNoTracking reads the rows from the database rather than from tracked entities, and
        /// ordering by path makes the indexes stable: 1 is alice's part, 2 bob's, 4 carol's, 5
        /// dave's.
        /// </summary>
        private static List<FileAndStudentData> Files(int assignment) =>
            DbHelperEF.DBcontext.FileAndStudentDatas.AsNoTracking().Where(f => f.Assignment_Id == assignment).OrderBy(f => f.FilePath).ToList();

        [Fact]
        public void StartCollectsTheRootFolderFilesAgainstThePreAnalysedRubricItem()
        {
            List<FileAndStudentData> files = Files(fx.Hw4);
            // The user name is the text between the first and second underscores, so
            // hw4_carol_x_bracket.SLDPRT belongs to carol, like her drawing.
            Assert.Equal(new[] { "alice hw4_alice_bracket.SLDDRW", "alice hw4_alice_bracket.SLDPRT", "bob hw4_bob_bracket.SLDPRT", "carol hw4_carol_bracket.SLDDRW", "carol hw4_carol_x_bracket.SLDPRT", "dave hw4_dave_bracket.SLDPRT" },
                files.Select(f => f.ExtractedUsername + " " + f.FileName));
            // Mass properties, summary information and features from SWGrader; dave's file did not open.
            FileAndStudentData bob = files[2];
            // With default units, bob's volume of 1.6e-5 is twice the item's 8e-6, and his file
            // names another student as saved-by, which the plagiarism sheet uses.
            Assert.Equal((1.6e-5, 2700.0, 0.01, "alice", new DateTime(2024, 2, 2, 9, 0, 0)), (bob.Volume, bob.Density, bob.CenterOfMassZ, bob.SwSumInfoSavedBy, bob.SwSumInfoCreationDate));
            Assert.Equal(new[] { "Origin OriginProfileFeature 0", "Sketch1 ProfileFeature 2", "Boss-Extrude1 Extrusion 0" },
                DbHelperEF.GetListOfFeaturesforAFile(bob.IdFile).Select(f => f.Name + " " + f.Type + " " + f.FullDefined));
            // A file that would not open keeps its row, with the error flag set and the message
            // stored.
            Assert.Equal((1L, "SW error code The document was saved in a future version of SOLIDWORKS"), (files[5].ErrorWhileCollectingData, files[5].ErrorMessage));

            // The correct-answer file was analysed before the students' files: its values and its
            // shape histogram are stored with the rubric item, and each part was compared with it.
            RubricItemJoinFile ru = DbHelperEF.DBcontext.RubricItemJoinFiles.AsNoTracking().Single(r => r.Assignment_Id == fx.Hw4);
            // The answer file's saved-by name is what the workbook's Compare row shows.
            Assert.Equal((8e-6, 7800.0, "student1", 102 * 4, 100L, 10000L), (ru.Volume, ru.Density, ru.SwSumInfoSavedBy, ru.Histogram.Length, ru.NumBins, ru.NumPoints));
            Assert.True(ru.EstimatedAccuracyD1scores > 0);
            double[] d1 = new[] { 1, 2, 4 }.Select(i => DbHelperEF.GetD1ScoreForStudentFile(ru.IdRubricItem, files[i].IdStudentFile)).ToArray();
            // Shape scores come from random samples, so only their order is asserted: bob's part
            // scores highest, alice's lowest and carol's in between. The three scores go into the
            // failure message.
            Assert.True(d1[0] > d1[2] && d1[2] > d1[1], string.Join(" ", d1));

            // One data collection row with the run's settings; the status bar showed the ETA.
            DataCollection dc = DbHelperEF.DBcontext.DataCollections.AsNoTracking().Single(d => d.Assignment_Id == fx.Hw4);
            // The row keeps the run's root folder; later jobs on HW4 must not add a second row,
            // which the export test checks.
            Assert.Equal((fx.Root, 1L, 1L), (dc.RootPath, dc.AssignmentType, dc.ExportCSV));
            // Six ETA texts, as many as files collected, then an empty one that clears the status
            // bar.
            Assert.Equal(6, fx.FirstEta.Count(e => e.StartsWith("Estimated time remaining: ")));
            Assert.Equal("", fx.FirstEta.Last());
            Assert.Contains("Files collected: 6", fx.Log);
        }

        [Fact]
        public void ExportWritesTheWorkbookTheCsvFilesAndTheNamesListAndRecordsTheExport()
        {
            // Split keeps each name's kind before the fixed separator: the workbook, two analysis
            // files and three CSV grade files, in that order.
            Assert.Equal(new[] { "output", "analysis", "analysis", "grades1Files", "grades2Assignment", "grades3_mailmerge" },
                fx.Names.Select(n => Path.GetFileName(n).Split(new[] { "_GARTEREL_" }, StringSplitOptions.None)[0]));
            Assert.All(fx.Names, n => Assert.True(System.IO.File.Exists(n) && Path.GetDirectoryName(n) == fx.Root, n));
            // Index 4 is the assignment-grades CSV; bob's row holds 13.33 before the 3.33 late
            // penalty and 10.00 after it.
            Assert.Contains("bob,,,,13.33,13.33,3.33,10.00,", System.IO.File.ReadAllLines(fx.Names[4]));
            // The workbook is written to the root folder with a stamp of five numbers in its name.
            Assert.Matches(@"/hw4/data_GARTEREL_\d+_\d+_\d+_\d+_\d+\.xlsx$", fx.Workbook);
            using (var workbook = new XLWorkbook(fx.Workbook))
            {
                Assert.Equal(new[] { "RawData", "File Grades", "Assignment Grades", "Total Grade (for mailmerge)", "Plagiarism Analysis" }, workbook.Worksheets.Select(w => w.Name));
                Assert.Equal("student1", Cell(workbook.Worksheet("RawData"), "Compare", "Saved By (SW)"));
            }
            // The assignment records the export's path, which the second export below must change.
            Assert.Equal(fx.Workbook, Assignment(fx.Hw4).PathToLastExport);

            // Analysis > Export Existing Saved Data: a new workbook from the stored data, here without
            // the email and name columns, with a centre of mass tolerance of 2 % of each coordinate and
            // no volume tolerance; Start is refused while it runs.
            RubricItemJoinFile item = Configuration.RubricItemsCombined.Single();
            // Log lines from this count on belong to the second job.
            int before = fx.Log.Count;
            Configuration.IncludeStudentEmailFirstLastNameInRubric = false;
            item.UsePerecentErrorForCenterOfMass = 1;
            item.CenterOfMassPercentErrorAllowed = 2;
            item.VolumeErrorAllowed = 0;
            try
            {
                // Export runs first, so the Start queued behind it is refused with the
                // already-running message.
                fx.Run("exportExistingSavedDataToolStripMenuItem_Click", "startToolStripMenuItem_Click");
            }
            finally
            {
                Configuration.IncludeStudentEmailFirstLastNameInRubric = true;
                item.UsePerecentErrorForCenterOfMass = 0;
                item.VolumeErrorAllowed = 1;
                // Stores the restored item, so later tests grade with the fixture's settings
                // again.
                fx.Form.dataBaseHelper.UpdateAssignmentInformation();
            }
            Assert.Contains("Garterel is already running. ", fx.Log.Skip(before));
            // Neither the export nor the refused Start adds a data collection row.
            Assert.Single(DbHelperEF.DBcontext.DataCollections.AsNoTracking().Where(d => d.Assignment_Id == fx.Hw4));
            string second = Assignment(fx.Hw4).PathToLastExport;
            Assert.NotEqual(fx.Workbook, second);
            // The export date must be recent: later than five minutes ago, the most Run waits.
            Assert.True(System.IO.File.Exists(second) && Assignment(fx.Hw4).LastExportDate > DateTime.Now.AddMinutes(-5));
            using (var workbook = new XLWorkbook(second))
            {
                // The item's estimated error lies under its column.
                RubricItemJoinFile ru = DbHelperEF.DBcontext.RubricItemJoinFiles.AsNoTracking().Single(r => r.Assignment_Id == fx.Hw4);
                Assert.Equal(Convert.ToDouble(ru.EstimatedAccuracyD1scores).ToString("N3"),
                    Cell(workbook.Worksheet("RawData"), "Estimated Error for each comparison ( +- )", "Compare 'Bracket' Using File 'bracket.SLDPRT' "));
                // Bob's centre of mass lies 5 mm off the item's 5 mm in Z, far outside 2 %.
                Assert.Equal("0", Cell(workbook.Worksheet("File Grades"), "bob", "Center of Mass Z Check"));
                // Alice's volume is the item's own, which passes with no tolerance too.
                Assert.Equal("100", Cell(workbook.Worksheet("File Grades"), "alice", "Volume Check"));
            }
        }

        [Fact]
        public void GradesFollowTheRubricItemWithTheLatePenalty()
        {
            using (var workbook = new XLWorkbook(fx.Workbook))
            {
                // Alice's part is the item's shape, but its score comes from random surface points: the
                // check passes when the score lies within the item's estimated accuracy of 100, which a
                // sample now and then misses.
                RubricItemJoinFile ru = DbHelperEF.DBcontext.RubricItemJoinFiles.AsNoTracking().Single(r => r.Assignment_Id == fx.Hw4);
                long alicePart = Files(fx.Hw4).Single(f => f.FileName == "hw4_alice_bracket.SLDPRT").IdStudentFile;
                // Failing the shape check costs its 20 % weight: 100 - 20 gives 80.00 for alice.
                bool shape = Math.Abs(DbHelperEF.GetD1ScoreForStudentFile(ru.IdRubricItem, alicePart) - 100) < ru.EstimatedAccuracyD1scores;
                string aliceGrade = shape ? "100.00" : "80.00";
                var grades = workbook.Worksheet("File Grades");
                string[] checks = { "Volume Check", "Material Check", "Shape Check and Shape Composite Score ", "Center of Mass X Check", "Center of Mass Y Check",
                    "Center of Mass Z Check", "Sketches Fully Defined Chec", "Under Defined Sketches", "File Grade" };
                // Under Defined Sketches is empty when every sketch is fully defined.
                Assert.Equal(new[] { "100", "100", shape ? "100" : "0", "100", "100", "100", "100", "", aliceGrade }, checks.Select(c => Cell(grades, "alice", c)));
                // bob passes only centre of mass X and Y: 2 × 20 / 3 = 13.33.
                Assert.Equal(new[] { "0", "0", "0", "100", "100", "0", "0", " [Sketch1 is Under Defined]", "13.33" }, checks.Select(c => Cell(grades, "bob", c)));
                // carol gets 60 from volume, material and sketches, plus 6.67 for one centre of
                // mass coordinate: 66.67.
                Assert.Equal(new[] { "100", "100", "0", "100", "0", "0", "100", "", "66.67" }, checks.Select(c => Cell(grades, "carol", c)));
                Assert.Equal("hw4_alice_bracket.SLDPRT", Cell(grades, "alice", "FileName"));

                // Bob saved after the due date: 25 % off; dave's file could not be graded.
                var total = workbook.Worksheet("Assignment Grades");
                // dave's unopened file totals 0.00, and bob's total carries the late penalty:
                // 13.33 - 3.33 = 10.00.
                Assert.Equal(new[] { aliceGrade, "10.00", "66.67", "0.00" }, new[] { "alice", "bob", "carol", "dave" }.Select(u => Cell(total, u, "Total Grade")));
                Assert.Equal("3.33", Cell(total, "bob", "Late Penalty [25.0% of Grade]"));
                // The mail-merge sheet carries the total after the penalty.
                Assert.Equal("10.00", Cell(workbook.Worksheet("Total Grade (for mailmerge)"), "bob", "Total Grade"));
            }
        }

        [Fact]
        public void PlagiarismSheetFlagsSavedByNamesAndCreationDates()
        {
            using (var workbook = new XLWorkbook(fx.Workbook))
            {
                var sheet = workbook.Worksheet("Plagiarism Analysis");
                // Sorted before comparing, so the sheet's row order does not matter; carol's
                // drawing names erin as saved-by and her part another name.
                Assert.Equal(new[] { "hw4_carol_bracket.SLDDRW", "hw4_carol_x_bracket.SLDPRT" }, Flagged(sheet, "Students whose files were saved by different names").OrderBy(f => f));
                // alice's two files and bob's part were saved by the same name under different
                // students.
                Assert.Equal(new[] { "hw4_alice_bracket.SLDDRW", "hw4_alice_bracket.SLDPRT", "hw4_bob_bracket.SLDPRT" }, Flagged(sheet, "Files saved by the same name for different students").OrderBy(f => f));
                Assert.Equal(new[] { "hw4_alice_bracket.SLDPRT", "hw4_carol_x_bracket.SLDPRT" }, Flagged(sheet, "Files with the same creation date for different students").OrderBy(f => f));
                // Both parts were created before the oldest allowed creation date the fixture set.
                Assert.Equal(new[] { "hw4_alice_bracket.SLDPRT", "hw4_carol_x_bracket.SLDPRT" }, Flagged(sheet, "Files created before").OrderBy(f => f));
            }
        }

        [Fact]
        public void StartCollectsStudentFoldersZipFilesAndTheIndividualFiles()
        {
            string bracket = Path.Combine(JobsFixture.Data, "sw", "bracket.SLDPRT"), stack = Path.Combine(JobsFixture.Data, "sw", "stack.SLDASM");
            string folders = Path.Combine(fx.Dir, "folders"), zips = Path.Combine(fx.Dir, "zips"), given = Path.Combine(fx.Dir, "given");
            // erin's folder holds a part in a subfolder and an assembly at its top, and both count
            // towards her submission.
            Directory.CreateDirectory(Path.Combine(folders, "hw5_erin_", "parts"));
            System.IO.File.Copy(bracket, Path.Combine(folders, "hw5_erin_", "parts", "bracket.SLDPRT"));
            System.IO.File.Copy(stack, Path.Combine(folders, "hw5_erin_", "stack.SLDASM"));
            Directory.CreateDirectory(zips);
            // The zip holds the part under hw5/; the collected path shows it extracted into a
            // folder named for the user taken from the zip's name.
            using (ZipArchive zip = ZipFile.Open(Path.Combine(zips, "hw5_frank_.zip"), ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(bracket, "hw5/bracket.SLDPRT");
            }
            Directory.CreateDirectory(given);
            System.IO.File.Copy(stack, Path.Combine(given, "hw5_gina_stack.SLDASM"));
            System.IO.File.Copy(bracket, Path.Combine(given, "hw5_hugo_bracket.SLDPRT"));
            // The first entry is quoted and space-padded like a pasted path, and the second does
            // not exist. Only gina's assembly is collected: hugo's part is in the folder but not
            // in the list.
            Configuration.filesToIndividuallyAnalyze = new List<string> { " \"" + Path.Combine(given, "hw5_gina_stack.SLDASM") + "\"", Path.Combine(given, "missing.SLDPRT") };
            // The collection reads the file list through the configuration window, so the window
            // is refreshed from Configuration first.
            fx.Form.configForm.UpdateGUIwithCurrentSettings();
            // Mass properties in the documents' own units (millimetres) for this run.
            Configuration.usedocumentUnits = true;

            var collected = new List<string>();
            try
            {
                // Each type gets its own assignment and root folder, so each run's files are read
                // back by their assignment id.
                foreach (var (root, type) in new[] { (folders, assignmentTypes_e.folders), (zips, assignmentTypes_e.zippedfolders), (given, assignmentTypes_e.specificFilesGiven) })
                {
                    DbHelperEF.AddAssignmentWithName("HW5 " + type);
                    int id = fx.Select("HW5 " + type);
                    Configuration.rootPath = root;
                    Configuration.selectedAssignmentType = type;
                    fx.Run("startToolStripMenuItem_Click");
                    // Each entry holds the type, the user, the path relative to the root and the
                    // volume.
                    collected.AddRange(Files(id).Select(f => type + " " + f.ExtractedUsername + " " + f.FilePath.Substring(root.Length + 1) + " " + f.Volume));
                }
            }
            finally
            {
                Configuration.usedocumentUnits = false;
                Configuration.rootPath = fx.Root;
                Configuration.selectedAssignmentType = assignmentTypes_e.swFile;
                fx.Select("HW4");
            }

            Assert.Contains("erin submitted 2 SW file(s)", fx.Log);
            // In millimetres the bracket's 8e-6 reads 8000, and the assembly reads 16000.
            Assert.Equal(new[] { "folders erin hw5_erin_/parts/bracket.SLDPRT 8000", "folders erin hw5_erin_/stack.SLDASM 16000",
                "zippedfolders frank frank/hw5/bracket.SLDPRT 8000", "specificFilesGiven gina hw5_gina_stack.SLDASM 16000" }, collected);
            string stackPath = Path.Combine(given, "hw5_gina_stack.SLDASM");
            File stackFile = DbHelperEF.DBcontext.Files.AsNoTracking().Single(f => f.FilePath == stackPath);
            // An assembly's features list its components and its mates.
            Assert.Equal(new[] { "Origin", "base-1", "block-1", "Mates" }, DbHelperEF.GetListOfFeaturesforAFile(stackFile.IdFile).Select(f => f.Name));
        }

        [Fact]
        public void StopEndsCollectionAfterTheCurrentFileAndJobsRefuseWhileItRuns()
        {
            string root = Directory.CreateDirectory(Path.Combine(fx.Dir, "stopped")).FullName;
            // The four parts only, so a completed run would have stored four files.
            foreach (string file in Directory.GetFiles(fx.Root, "*.SLDPRT"))
            {
                System.IO.File.Copy(file, Path.Combine(root, Path.GetFileName(file)));
            }
            DbHelperEF.AddAssignmentWithName("Stopped");
            int id = fx.Select("Stopped");
            Configuration.rootPath = root;
            // The assignment count shows that the refused buttons added none.
            int assignments = DbHelperEF.DBcontext.Assignments.Count(), before = fx.Log.Count;
            try
            {
                // All handlers run before the message loop lets the worker past its first message.
                fx.Run("startToolStripMenuItem_Click", "stopToolStripMenuItem_Click", "startToolStripMenuItem_Click", "exportExistingSavedDataToolStripMenuItem_Click",
                    "button1_Click_2", "button2_Click", "button3_Click", "configureToolStripMenuItem1_Click");
            }
            finally
            {
                Configuration.rootPath = fx.Root;
                fx.Select("HW4");
            }
            List<string> log = fx.Log.Skip(before).ToList();
            // Stop lets the current file finish, so exactly one file is stored.
            Assert.Single(Files(id));
            Assert.Equal("Stop data collection requested by user.", log[1]);
            Assert.Equal(new[] { "Garterel is already running. ", "Finish previous Analysis Job before starting a new one" }
                .Concat(Enumerable.Repeat("Cannnot make configuration changes while Garterel gathers or analyzes data.", 4)), log.Skip(4).Take(6));
            Assert.Equal(assignments, DbHelperEF.DBcontext.Assignments.Count());
            // A stopped run skips the files-collected summary, and the output box ends with the
            // cancellation.
            Assert.DoesNotContain("Files collected: 1", log);
            Assert.EndsWith("Job cancelled.", fx.Form.Controls.Find("richTextBox1", true)[0].Text);
            Assert.Contains(log, l => l.StartsWith("Finshed"));
        }

        [Fact]
        public void ExpiredLicenceStopsCollectionBeforeSolidWorksStarts()
        {
            DbHelperEF.AddAssignmentWithName("Expired");
            int id = fx.Select("Expired");
            int before = fx.Log.Count;
            License licence = Configuration.GWLicense;
            try
            {
                // The program's own trial, past its end date, written and read back as the program does.
                licence.SetLicenseEndDate(DateTime.Today.AddDays(-1).ToString("d"));
                licence.UpdateLicenseFile();
                licence.ProcessLicenseInformationOnStartUp();
                Assert.True(licence.IsExpired() && licence.IsTrialVersion());
                fx.Run("startToolStripMenuItem_Click");
            }
            finally
            {
                // With the file deleted, start-up processing writes a fresh trial, which the last
                // assertion finds not expired.
                System.IO.File.Delete(Path.Combine(fx.Dir, "licenseV2.Gw"));
                licence.ProcessLicenseInformationOnStartUp();
                fx.Select("HW4");
            }
            List<string> log = fx.Log.Skip(before).ToList();
            Assert.Contains("License Expired. Enter a registration code to continue.", log);
            // Start is refused before the CAD application starts, and no data collection row is
            // written.
            Assert.DoesNotContain("SW Started", log);
            Assert.Empty(DbHelperEF.DBcontext.DataCollections.AsNoTracking().Where(d => d.Assignment_Id == id));
            Assert.False(licence.IsExpired());
        }

        [Fact]
        public void SettingsFileRoundTripsTheOptionsIntoTheWindow()
        {
            string file = Path.Combine(fx.Dir, "settings.gworks"), broken = Path.Combine(fx.Dir, "broken.gworks");
            string given = Path.Combine(fx.Root, "hw4_bob_bracket.SLDPRT");
            Configuration.rootPath = fx.Dir;
            Configuration.selectedAssignmentType = assignmentTypes_e.specificFilesGiven;
            Configuration.beginninguserNameSeperatorArray = new[] { "hw4_" };
            Configuration.doGradeDrawingFiles = false;
            Configuration.filesToIndividuallyAnalyze = new List<string> { given };
            new ConfigurationSaveable().SaveConfiguration(file);
            // The file is cut off inside an element, so loading it fails.
            System.IO.File.WriteAllText(broken, "<ConfigurationSaveable><rootPath>");
            try
            {
                // Every saved value is changed, so the load below must restore each one.
                Configuration.rootPath = fx.Root;
                Configuration.selectedAssignmentType = assignmentTypes_e.swFile;
                Configuration.beginninguserNameSeperatorArray = new[] { "_" };
                Configuration.doGradeDrawingFiles = true;
                Configuration.filesToIndividuallyAnalyze = new List<string>();

                Assert.Equal("Read Configuration Successful", ConfigurationSaveable.LoadConfiguration(file));
                Assert.Equal((fx.Dir, assignmentTypes_e.specificFilesGiven, "hw4_", false), (Configuration.rootPath, Configuration.selectedAssignmentType,
                    Configuration.beginninguserNameSeperatorArray.Single(), Configuration.doGradeDrawingFiles));
                // The window shows the settings: the root folder, and the file list the worker reads.
                Assert.Equal(fx.Dir, fx.Form.Controls.Find("textBox1", true)[0].Text);
                // The file list is read back through the form, which is where the collection reads
                // it.
                Assert.Equal(new[] { given }, fx.Form.configForm.GetListOfFiles(fx.Form.configForm.GetListOfIndFilesForGrading()));

                Assert.EndsWith("| Error Reading Configuration File. Check that all xml fields are valid.", ConfigurationSaveable.LoadConfiguration(broken));
                // A failed load leaves the settings loaded before it in place.
                Assert.Equal(assignmentTypes_e.specificFilesGiven, Configuration.selectedAssignmentType);
            }
            finally
            {
                Configuration.rootPath = fx.Root;
                Configuration.selectedAssignmentType = assignmentTypes_e.swFile;
                Configuration.beginninguserNameSeperatorArray = new[] { "_" };
                Configuration.doGradeDrawingFiles = true;
                Configuration.filesToIndividuallyAnalyze = new List<string>();
            }
        }

        [Fact]
        public void ConfigureSavesTheRubricItemsOnOkAndDropsTheirEditsOnCancel()
        {
            DbHelperEF.AddAssignmentWithName("Configured");
            int id = fx.Select("Configured");
            var form = fx.Form.configForm;
            try
            {
                foreach (string button in new[] { "buttonOK_Click", "buttonCancel_Click" })
                {
                    // ShowDialog blocks in its own message loop, so the edits are made from a
                    // timer tick that runs inside that loop.
                    using (var timer = new System.Windows.Forms.Timer() { Interval = 10 })
                    {
                        // In the open form the user edits the rubric items in the grid, adds one, and
                        // closes the form with the button.
                        timer.Tick += (s, e) =>
                        {
                            // Stopped at once, so the tick runs once per dialog.
                            timer.Stop();
                            foreach (RubricItemJoinFile ru in Configuration.RubricItemsCombined)
                            {
                                ru.Name += " edited";
                            }
                            Configuration.RubricItemsCombined.Add(new RubricItemJoinFile() { Name = button, FilePath = "part.SLDPRT", isActive = 1 });
                            // The button handler is private, so it is invoked by reflection;
                            // ShowDialog returns once the dialog closes.
                            form.GetType().GetMethod(button, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                        };
                        timer.Start();
                        form.UpdateGUIwithCurrentSettings();
                        form.ShowDialog();
                    }
                }
                // Trace: OK saves the added item named buttonOK_Click. In the Cancel pass that
                // item is renamed and another is added, and Cancel drops both changes, leaving one
                // saved name in memory and in the database.
                Assert.Equal(new[] { "buttonOK_Click" }, Configuration.RubricItemsCombined.Select(r => r.Name));
                Assert.Equal(new[] { "buttonOK_Click" }, DbHelperEF.DBcontext.RubricItems.AsNoTracking().Where(r => r.Assignment_Id == id).Select(r => r.Name));
            }
            finally
            {
                fx.Select("HW4");
            }
        }

        /// <summary>
        /// AsNoTracking reads the assignment's current row, so export paths and dates written by a
        /// job are seen.
        /// </summary>
        private static Assignment Assignment(int id) => DbHelperEF.DBcontext.Assignments.AsNoTracking().Single(a => a.IdAssignment == id);
    }
}
