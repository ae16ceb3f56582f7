using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Renvolin.ConfigurationNS;
using Renvolin.Database;
using Renvolin.Properties;
using Renvolin.Utilities;
using Xunit;

namespace Tests.Renvolin
{
    /// <summary>
    /// Renvolin's SQLite database through DBsetup and DBHelper, on a database file in a temp folder.
    /// </summary>
    [Collection("static state")]
    public class DatabaseTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "db_" + Guid.NewGuid().ToString("N"));
        private readonly string dbPath;
        /// <summary>
        /// The message count at construction; Log skips that many entries, so messages from earlier
        /// tests never reach the asserts.
        /// </summary>
        private readonly int messagesBefore = M.Messages.Count;

        public DatabaseTests()
        {
            Directory.CreateDirectory(dir);
            dbPath = Path.Combine(dir, "GarterelDB.sqlite");
            Config.appDataFolderPath = dir;
            Config.pathToDB = dbPath;
            // The version PrepareDBforUse upgrades to; one test lowers it to stop an upgrade
            // early.
            Config.DBschemaNumber = 22;
            // A fresh list and an empty deletion list keep rubric items from other tests out of
            // this database.
            Config.RubricItemsCombined = new BindingList<RubricItemJoinFile>();
            Config.rubricItemsToDelete.Clear();
            Config.UpdateRootPath += IgnoreRootPath;
        }

        public void Dispose()
        {
            Config.UpdateRootPath -= IgnoreRootPath;
            // The guard covers a test that ends before any context was opened.
            if (DBHelper.DBcontext1 != null)
            {
                DBHelper.CloseConnectionDB(DBHelper.DBcontext1);
                DBHelper.DBcontext1 = null;
            }
            Directory.Delete(dir, true);
        }

        private static void IgnoreRootPath(object sender, StringArgs e) { }

        private static mainEntities1 Db => DBHelper.DBcontext1;

        /// <summary>
        /// Everything the program sent to its message log during this test.
        /// </summary>
        private string Log => string.Join("\n", M.Messages.Skip(messagesBefore));

        private object Sql(string sql, params object[] values)
        {
            using (var conn = new SQLiteConnection("Data Source=" + dbPath))
            {
                conn.Open();
                var cmd = new SQLiteCommand(sql, conn);
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                return cmd.ExecuteScalar();
            }
        }

        private static void AddRubricItem(string name, string path, long isDefault = 0)
        {
            // The item joins the static list, and UpdateOrAddRubricItemJoinFiles writes that list
            // to the database under the current assignment.
            Config.RubricItemsCombined.Add(new RubricItemJoinFile { Name = name, FilePath = path, FileName = "part.SLDPRT", Assignment_Id = DBHelper.CurrentAssignmentID, isActive = 1, ruDefault = isDefault });
            DBHelper.UpdateOrAddRubricItemJoinFiles();
        }

        [Fact]
        public void FirstStart_CreatesDatabaseAtSchema22_AndLaterStartsKeepIt()
        {
            // A missing file is created and walked through each upgrade from version 13 to 14 up
            // to 21 to 22, as the log lines show.
            DBsetup.PrepareDBforUse_startUp(true);

            Assert.Equal(22L, Sql("PRAGMA schema_version"));
            Assert.Contains("Updated DB from version 13 to 14", Log);
            Assert.Contains("Updated DB from version 21 to 22", Log);
            Assert.DoesNotContain("Error", Log);
            Assert.Equal("Default Assignment", Db.Assignments.Single().Name);
            // The default assignment is the first row and becomes current.
            Assert.Equal(1, DBHelper.CurrentAssignmentID);
            // Every entity set maps onto the upgraded tables and views (a missing column throws).
            foreach (IEnumerable set in new IEnumerable[] { Db.Assignments, Db.CustomFiles, Db.CustomProperties, Db.DataCollections, Db.DrawingViews, Db.Features, Db.Files, Db.RubricItems, Db.Students, Db.StudentFiles, Db.StudentFile_has_RubricItemData, Db.FileAndStudentDatas, Db.RubricItemJoinFiles })
            {
                // Enumerating runs one query per set; nothing is read from the rows.
                foreach (var row in set) { }
            }

            DBHelper.CloseConnectionDB(Db);
            // A second start on the existing file finds it at 22 and adds no second default
            // assignment.
            DBsetup.PrepareDBforUse_startUp(true);
            Assert.Equal(22L, Sql("PRAGMA schema_version"));
            Assert.Single(Db.Assignments);
        }

        [Fact]
        public void OldDatabase_IsUpgradedInPlace_KeepingItsRows()
        {
            // A version-13 database is built by hand with one assignment, answer file, rubric item
            // and student.
            SQLiteConnection.CreateFile(dbPath);
            Sql(Resources.createDBVersion13);
            Sql("PRAGMA schema_version = 13");
            Sql("INSERT INTO Assignment (Name, isActive) VALUES (@p0, 1)", "Default Assignment");
            Sql("INSERT INTO File (FilePath, TypeSuperClass) VALUES (@p0, 'r')", @"C:\answers\bracket.SLDPRT");
            // The column is quoted with its trailing space, as the version-13 script names it, and
            // the upgrade carries its 3 into GeometricSimilaritySensitivity.
            Sql("INSERT INTO RubricItem (File_Id, Assignment_Id, Name, \"GeometricSimilaritySensitivity \", CheckFullyDefinedSketches) VALUES (1, 1, @p0, 3, 1)", "Bracket");
            Sql("INSERT INTO Student (ExtractedUsername) VALUES (@p0)", "jdoe");

            // A rebuild that fails (here on the temp table an earlier failed rebuild left) is not
            // recorded: the file stays at the version before it. Each schema change moves SQLite's
            // schema_version, so the test puts the number back after its own.
            Sql("CREATE TABLE sqlitestudio_temp_table (x)");
            Sql("PRAGMA schema_version = 13");
            // Upgrades 13 to 14 and 14 to 15 are recorded. The step from 15 to 16 fails on the
            // leftover table, so the file stays at 15.
            string message = new DBsetup().PrepareDBforUse(dbPath).messageFromTheUpdate;
            Assert.Contains("Error Upgrading database from 15 to 16", message);
            Assert.DoesNotContain("Updated DB from version 15 to 16", message);
            Assert.Equal(15L, Sql("PRAGMA schema_version"));
            // Dropping the table moves schema_version again, so 15 is written back afterwards.
            Sql("DROP TABLE sqlitestudio_temp_table");
            Sql("PRAGMA schema_version = 15");

            // A database left at 21 by an older program, with a time limit set on its rubric item.
            Config.DBschemaNumber = 21;
            new DBsetup().PrepareDBforUse(dbPath);
            Assert.Equal(21L, Sql("PRAGMA schema_version"));
            // The time limit columns exist at 21, and these values must survive the step from 21
            // to 22.
            Sql("UPDATE RubricItem SET CheckTimelimit = 1, TimelimitSpanMinutes = @p0", 45);
            Config.DBschemaNumber = 22;
            DBsetup.PrepareDBforUse_startUp(true);

            Assert.Equal(22L, Sql("PRAGMA schema_version"));
            Assert.DoesNotContain("Error", Log);
            var ru = Db.RubricItemJoinFiles.Single();
            // The rubric item's name, answer path and settings come through every upgrade, read
            // now through the join view.
            Assert.Equal(("Bracket", @"C:\answers\bracket.SLDPRT", 3L, (long?)1), (ru.Name, ru.FilePath, ru.GeometricSimilaritySensitivity, ru.CheckFullyDefinedSketches));
            Assert.Equal(((long?)1, (long?)45), (ru.CheckTimelimit, ru.TimelimitSpanMinutes));
            Assert.Equal("jdoe", Db.Students.Single().ExtractedUsername);
            Assert.Single(Db.Assignments);
        }

        [Fact]
        public void Assignments_AreAddedRenamedCopiedAndDeleted()
        {
            DBsetup.PrepareDBforUse_startUp(false);
            // Each new assignment becomes current, so hw1 and copy take the ids it gets.
            DBHelper.AddAssignmentWithName("HW1");
            int hw1 = DBHelper.CurrentAssignmentID;
            AddRubricItem("Volume", @"C:\answers\hw1.SLDPRT");
            DBHelper.UpdateAssignmentName("HW1 parts");

            // Copy as the assignment manager does: a new assignment, then the old one's rubric items.
            DBHelper.AddAssignmentWithName("Copy Of HW1 parts");
            int copy = DBHelper.CurrentAssignmentID;
            DBHelper.CopyConfigurationsToNewAssignment(hw1, copy);
            var original = Db.RubricItems.Single(r => r.Assignment_Id == hw1);
            var copied = Db.RubricItems.Single(r => r.Assignment_Id == copy);
            // The copy's rubric item points at its own File row, which repeats the answer path, so
            // the two assignments share no file row.
            Assert.NotEqual(original.File_Id, copied.File_Id);
            Assert.Equal(("Volume", @"C:\answers\hw1.SLDPRT"), (copied.Name, copied.File.FilePath));

            // The current assignment, the copy, is deleted and the current id falls back to 1. The
            // listing then leaves the copy out while its row stays, which gives three rows.
            DBHelper.DeleteAssignment();
            Assert.Equal(1, DBHelper.CurrentAssignmentID);
            var listed = DBHelper.GetListOfAssignmentsAsDataTable().Rows.Cast<DataRow>().Select(r => (string)r["Name"]);
            Assert.Equal(new[] { "Default Assignment", "HW1 parts" }, listed);
            Assert.Equal(3, Db.Assignments.Count());
        }

        [Fact]
        public void Students_AreImportedFromCsv_AndExportedToOne()
        {
            DBsetup.PrepareDBforUse_startUp(false);
            string import = Path.Combine(dir, "students.csv");
            System.IO.File.WriteAllLines(import, new[]
            {
                "Extracted Username, email address, first name, last name",
                "JDoe,jdoe@uni.example,John,Doe",
                "asmith",
                "bsmith",
                "jdoe,john.doe@uni.example,Johnny,Doe,extra column"
            });

            // JDoe is stored as jdoe, so the last line's jdoe is the known user name that renames
            // John to Johnny.
            DBHelper.ImportStudentInformationFromFile(import);
            // A missing file is read too; the call returns without throwing and adds nothing.
            DBHelper.ImportStudentInformationFromFile(Path.Combine(dir, "missing.csv"));
            string export = Path.Combine(dir, "export.csv");
            DBHelper.ExportStudentInformationToFile(export);

            // The header line is skipped; a line with only a username leaves the rest empty, and
            // a second such line is another student; a username already known updates that
            // student and extra columns are ignored.
            Assert.Equal(new[]
            {
                "Extracted Username, email address, first name, last name",
                "jdoe,john.doe@uni.example,Johnny,Doe",
                "asmith,,,",
                "bsmith,,,"
            }, System.IO.File.ReadAllLines(export));
        }

        [Fact]
        public void RubricItems_SavedThroughTheJoinView_AreReadBack_WithOneDefault()
        {
            DBsetup.PrepareDBforUse_startUp(false);
            // The first path carries spaces and quotes around it, and both items ask to be the
            // default.
            AddRubricItem("Volume", " \"C:\\answers\\part1.SLDPRT\" ", 1);
            AddRubricItem("Shape", @"C:\answers\part2.SLDPRT", 1);

            var items = DBHelper.GetListOfRubricItemJoinFile();
            // Paths come back without the spaces and quotes, in the order they were added.
            Assert.Equal(new[] { ("Volume", @"C:\answers\part1.SLDPRT"), ("Shape", @"C:\answers\part2.SLDPRT") }, items.Select(i => (i.Name, i.FilePath)));
            // Only the first default is kept: a single row has ruDefault 1, and it is Volume.
            Assert.Equal("Volume", DBHelper.GetDefaultRubricItemJoinFile().Name);
            Assert.Equal(1, Db.RubricItems.Count(r => r.ruDefault == 1));

            // Edit one item and remove the other as the rubric manager does; removal only deactivates.
            var volume = Config.RubricItemsCombined.Single(i => i.Name == "Volume");
            long volumeId = volume.IdRubricItem;
            volume.Name = "Volume 2";
            volume.DoCompareVolume = 1;
            var shape = Config.RubricItemsCombined.Single(i => i.Name == "Shape");
            Config.rubricItemsToDelete.Add(shape);
            Config.RubricItemsCombined.Remove(shape);
            // One call saves the edit and works through the deletion list.
            DBHelper.UpdateOrAddRubricItemJoinFiles();

            var left = DBHelper.GetListOfRubricItemJoinFile().Single();
            // The edit keeps the item's id.
            Assert.Equal((volumeId, "Volume 2", (long?)1), (left.IdRubricItem, left.Name, left.DoCompareVolume));
            // The removed item stays as a row, so the table still holds two.
            Assert.Equal(2, Db.RubricItems.Count());
        }

        [Fact]
        public void DeleteAssignmentData_RemovesCollectedRows_AndKeepsRubricItems()
        {
            DBsetup.PrepareDBforUse_startUp(false);
            AddRubricItem("Volume", @"C:\answers\part1.SLDPRT");
            long ruId = Db.RubricItems.Single().IdRubricItem;
            int dataCollection = DBHelper.AddDataCollection();
            int student = DBHelper.AddStudent(dataCollection, "jdoe");
            // Rows are added in dependency order and saved between steps, so generated ids such as
            // IdFile and IdStudentFile are set before the next rows use them.
            var file = new global::Renvolin.Database.File { FilePath = @"C:\hw\jdoe_part1.SLDPRT", TypeSuperClass = "s" };
            Db.Files.Add(file);
            Db.SaveChanges();
            var studentFile = new StudentFile { Student_Id = student, File_Id = file.IdFile, DataCollection_Id = dataCollection };
            Db.StudentFiles.Add(studentFile);
            Db.Features.Add(new Feature { File_Id = file.IdFile, Name = "Boss-Extrude1" });
            Db.CustomProperties.Add(new CustomProperty { File_IdFile = file.IdFile, Name = "Author", Value = "jdoe" });
            Db.SaveChanges();
            var scores = new StudentFile_has_RubricItemData { StudentFile_Id = studentFile.IdStudentFile, RubricItem_Id = ruId, D1score = 0.9 };
            Db.StudentFile_has_RubricItemData.Add(scores);
            Db.SaveChanges();
            Db.CustomFiles.Add(new CustomFile { idStudentFileWithRubricItemData = scores.IdStudentFile_has_RubricItemData, Type = "stl" });
            Db.SaveChanges();
            Assert.Equal(1, DBHelper.GetNumberOfFilesInSelectedAssignment());

            // A worker that accepts progress reports is passed in.
            DBHelper.DeleteAssignmentData(new BackgroundWorker { WorkerReportsProgress = true });

            Assert.DoesNotContain("Error", Log);
            // Data collections, student files, features, custom properties, scores and custom
            // files are all emptied.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, new[] { Db.DataCollections.Count(), Db.StudentFiles.Count(), Db.Features.Count(), Db.CustomProperties.Count(), Db.StudentFile_has_RubricItemData.Count(), Db.CustomFiles.Count() });
            // Only the student's file row goes; the rubric item's answer file remains.
            Assert.Equal(@"C:\answers\part1.SLDPRT", Db.Files.Single().FilePath);
            Assert.Equal("Volume", DBHelper.GetListOfRubricItemJoinFile().Single().Name);
            // Students are kept along with the rubric item.
            Assert.Equal("jdoe", Db.Students.Single().ExtractedUsername);
        }
    }
}
