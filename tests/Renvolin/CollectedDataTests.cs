/*
 * Builds one data collection per test from sample documents and checks what the database then
 * holds, and what the counts, the inconsistent saved-by name check and the grader read from it.
 * The constructor points Config at a fresh temp folder and creates the database there. It then
 * opens a data collection and runs Collect for four files, each a copy of a sample with its
 * saved-by name rewritten. Every test reads the shared static context through Db, and Dispose
 * closes and clears that context because other classes in the same collection use these statics.
 */
using System;
using System.IO;
using System.Linq;
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.Database;
using Renvolin.DataProcessing;
using Xunit;

namespace Tests.Renvolin
{
    /// <summary>
    /// Sample documents collected into a temp database as data collection does it (SWFile through
    /// SolidworksManager, then DBHelper), then read back by the counts, the inconsistent saved-by name check and the grader.
    /// </summary>
    [Collection("static state")]
    public class CollectedDataTests : IDisposable
    {
        /// <summary>
        /// Sample documents sit three folders above the test binaries' folder, under data/sw.
        /// </summary>
        private static readonly string samples = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "data", "sw");
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and database
        /// file.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "collected_" + Guid.NewGuid().ToString("N"));
        private readonly int dataCollection;

        public CollectedDataTests()
        {
            Directory.CreateDirectory(dir);
            Config.appDataFolderPath = dir;
            Config.pathToDB = Path.Combine(dir, "GarterelDB.sqlite");
            Config.UsernameBeginIdentifier = "";
            Config.UsernameEndIdentifier = "_";
            DBsetup.PrepareDBforUse_startUp(false);

            // Every collected file is tied to this collection id, which the speed metrics later
            // read.
            dataCollection = DBHelper.AddDataCollection();
            var manager = new SolidworksManager();
            // jdoe saved his assembly under another name; asmith handed in jdoe's part.
            Collect(manager, "bracket.SLDPRT", "jdoe_bracket.SLDPRT", "student1");
            // The assembly's saved-by name, jd, differs from the student1 on jdoe's part and
            // drawing, and the plagiarism test looks for that difference.
            Collect(manager, "stack.SLDASM", "jdoe_stack.SLDASM", "jd");
            Collect(manager, "bracket.SLDDRW", "jdoe_bracket.SLDDRW", "student1");
            Collect(manager, "bracket.SLDPRT", "asmith_bracket.SLDPRT", "student1");
        }

        public void Dispose()
        {
            // The context is static, so it is closed and nulled before the folder holding its
            // database file is deleted.
            DBHelper.CloseConnectionDB(DBHelper.DBcontext1);
            DBHelper.DBcontext1 = null;
            Config.UsernameBeginIdentifier = "_";
            Config.UsernameEndIdentifier = "_";
            Directory.Delete(dir, true);
        }

        private void Collect(SolidworksManager manager, string sample, string name, string savedBy)
        {
            string path = Path.Combine(dir, name);
            // The copy keeps the sample's text with only its "savedBy": "student1" value replaced,
            // and its new name decides which student it belongs to.
            System.IO.File.WriteAllText(path, System.IO.File.ReadAllText(Path.Combine(samples, sample)).Replace("\"savedBy\": \"student1\"", "\"savedBy\": \"" + savedBy + "\""));
            var f = new SWFile(path, manager, null, 1, dataCollection);
            // AddStudent runs once per file, yet StudentId's Single finds one jdoe row, so a
            // repeated user name maps to the student already stored.
            DBHelper.AddStudentFileAndFeatures(f, DBHelper.AddStudent(dataCollection, f.userName), dataCollection);
        }

        private static mainEntities1 Db => DBHelper.DBcontext1;

        private static long StudentId(string name) => Db.Students.Single(s => s.ExtractedUsername == name).IdStudent;

        /// <summary>
        /// global:: is needed because inside Tests.Renvolin the name Renvolin would resolve to this
        /// namespace, and File alone would clash with System.IO.File.
        /// </summary>
        private static global::Renvolin.Database.File FileNamed(string name) => Db.Files.Single(f => f.FileName == name);

        [Fact]
        public void Collection_StoresBodiesInterferenceAndDrawingViews_AndCountsThem()
        {
            var drawing = FileNamed("jdoe_bracket.SLDDRW");
            // The part copied for asmith has one body and the assembly has no interference.
            Assert.Equal(((long?)1, (long?)0), (FileNamed("asmith_bracket.SLDPRT").NumberOfBodies, FileNamed("jdoe_stack.SLDASM").HasInterference));
            Assert.Equal(((long?)3, (long?)6), (drawing.NumberOfViews, drawing.NumberOfAnnotations));
            // The sheet is stored as a view of type 1 and gets no rotation text, so three drawing
            // views give four rows.
            Assert.Equal(new[] { "Sheet1 1 ", "Drawing View1 7 Front", "Drawing View2 4 Top", "Drawing View3 4 Right" },
                Db.DrawingViews.Where(v => v.File_Id == drawing.IdFile).OrderBy(v => v.idDrawingView).ToList()
                    .Select(v => v.Name + " " + v.type_view + " " + (v.type_view == 1 ? "" : gwDrawingView.ConvertNamedRotationToString(v.namedRotation))));

            Assert.Equal(4, DBHelper.GetNumberOfDrawingViewsInSelectedAssignment());
            // All features in the database come from this one collection, so the assignment's
            // count equals the table's count.
            Assert.Equal(Db.Features.Count(), DBHelper.GetNumberOfFeaturesInSelectedAssignment());
            var metrics = DBHelper.CalculateDataCollectionSpeedMetrics(TimeSpan.FromSeconds(10), dataCollection);
            // Four collected files over 10 seconds give 10 / 4 = 2.5 seconds per file.
            Assert.Equal(("4", "2.5"), (metrics["Files collected"], metrics["Seconds per file"]));
        }

        [Fact]
        public void Collection_RejectsAFileThatIsNotASolidWorksDocument()
        {
            string path = Path.Combine(dir, "jdoe_bracket.STL");
            // The file carries jdoe's name and the STL extension, and its text has no SOLIDWORKS
            // content.
            System.IO.File.WriteAllText(path, "solid bracket\nendsolid bracket\n");

            var f = new SWFile(path, new SolidworksManager(), null, 1, dataCollection);

            Assert.Equal((true, "Not a SOLIDWORKS  file"), (f.doNotAddToDB, string.Join(",", f.errormessages)));
        }

        [Fact]
        public void PlagiarismCheck_FlagsAStudentWhoseFilesHaveInconsistentSavedByNames()
        {
            // The check runs only while this static flag is on, and the flag is switched back off
            // once the analysis has run.
            Config.CheckInconsistentSavedByName = true;
            var cheat = new CheckForCheating();

            cheat.AnalyzeFilesForCheating();
            Config.CheckInconsistentSavedByName = false;

            // jdoe's files carry student1 and jd, while asmith's single file has one name.
            // Distinct lets the id appear once per file in the list.
            Assert.Equal(new[] { StudentId("jdoe") }, cheat.pData.InconsistentSavedByNames_idStudent.Distinct());
        }

        [Fact]
        public void Grader_MatchesEachFileWithTheBestRubricItemOfItsType()
        {
            foreach (var (name, type) in new[] { ("Bracket", 1L), ("Bracket old", 1L), ("Stack", 2L) })
            {
                // Saving through the list and UpdateOrAddRubricItemJoinFiles also creates a File
                // row named after the item. That row gets type 1 for the two part items and 2 for
                // the assembly item.
                Config.RubricItemsCombined.Add(new RubricItemJoinFile { Name = name, FilePath = Path.Combine(dir, name), FileName = name, Assignment_Id = DBHelper.CurrentAssignmentID, isActive = 1 });
                DBHelper.UpdateOrAddRubricItemJoinFiles();
                Db.Files.Single(f => f.FileName == name).TypeSW = type;
            }
            var items = Db.RubricItems.ToDictionary(r => r.Name, r => r.IdRubricItem);
            // The item is deactivated after it is saved, so the grader sees Bracket old as
            // inactive.
            Db.RubricItems.Single(r => r.Name == "Bracket old").isActive = 0;
            long jdoePart = Db.StudentFiles.Single(s => s.File.FileName == "jdoe_bracket.SLDPRT").IdStudentFile;
            long jdoeAssembly = Db.StudentFiles.Single(s => s.File.FileName == "jdoe_stack.SLDASM").IdStudentFile;
            // The assembly item and the inactive item score the part best, but a part is graded only by an active part item.
            foreach (var (studentFile, item, d1) in new[] { (jdoePart, "Bracket", 0.6), (jdoePart, "Bracket old", 0.9), (jdoePart, "Stack", 0.95), (jdoeAssembly, "Stack", 0.7) })
            {
                Db.StudentFile_has_RubricItemData.Add(new StudentFile_has_RubricItemData { StudentFile_Id = studentFile, RubricItem_Id = items[item], D1score = d1 });
            }
            // The edits and scores are saved, then the context is refreshed so the grader reads
            // them from a fresh context rather than from cached entities.
            Db.SaveChanges();
            DBHelper.RefreshDBContext();

            var grades = new GraderProcessor().CalculateIndividualFileGrades().Single(g => g.idStudent == StudentId("jdoe"));

            // Each file gets one item. The assembly takes Stack at 0.7, and the part takes Bracket
            // at 0.6, although Bracket old (0.9) and Stack (0.95) scored it higher.
            Assert.Equal(new[] { (items["Stack"], jdoeAssembly), (items["Bracket"], jdoePart) }, grades.fileGradesForEachRubricItem.Select(g => (g.idRubricItem, g.idStudentFile)));
        }
    }
}
