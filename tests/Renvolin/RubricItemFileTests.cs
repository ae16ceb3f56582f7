/*
 * Exports a rubric item of assignment 1 to a .ru file and imports it into a newly added
 * assignment, all on a fresh SQLite database in a per-test temp folder. The constructor points the
 * app data folder and the database there. Dispose closes the connection, clears the shared rubric
 * list and deletes the folder. The collection attribute keeps other classes from changing these
 * static settings while this class runs.
 */
using System;
using System.IO;
using System.Linq;
using Renvolin.ConfigurationNS;
using Renvolin.Database;
using Xunit;

namespace Tests.Renvolin
{
    /// <summary>
    /// Rubric items exported to a .ru file and imported into another assignment, as the rubric
    /// manager's export and import buttons do.
    /// </summary>
    [Collection("static state")]
    public class RubricItemFileTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ru_" + Guid.NewGuid().ToString("N"));

        public RubricItemFileTests()
        {
            Directory.CreateDirectory(dir);
            Config.appDataFolderPath = dir;
            DBsetup.PrepareDBforUse_startUp(false, Path.Combine(dir, "GarterelDB.sqlite"));
        }

        public void Dispose()
        {
            DBHelper.CloseConnectionDB(DBHelper.DBcontext1);
            Config.RubricItemsCombined.Clear();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ExportedRubricItems_ImportIntoAnotherAssignment()
        {
            // Fails with the program's collected messages when the database could not be opened,
            // so a setup error shows its cause.
            Assert.True(DBHelper.DBcontext1 != null, string.Join("\n", global::Renvolin.Utilities.M.Messages));
            DBHelper.CurrentAssignmentID = 1;
            Config.RubricItemsCombined.Add(new RubricItemJoinFile { Name = "Bracket", FileName = "bracket.SLDPRT", FilePath = @"C:\answers\bracket.SLDPRT", PercentOfTotalGrade = 60, DoCompareVolume = 1, Assignment_Id = 1, isActive = 1 });
            // Saves the list to the database for assignment 1, so Single then reads back the
            // stored item with its ids.
            DBHelper.UpdateOrAddRubricItemJoinFiles();
            RubricItemJoinFile original = Config.RubricItemsCombined.Single();
            string ruFile = Path.Combine(dir, "Default Assignment_rubric_items.ru");
            // The export gets a clone with its id cleared, so original keeps the stored ids for
            // the comparison at the end.
            RubricItemJoinFile copy = original.Clone();
            copy.IdRubricItem = 0;
            new ExportRubricItem(ruFile, new[] { copy }.ToList(), true);

            // Adding an assignment makes it the current one: the import targets it, and the reload
            // below holds only the imported item.
            DBHelper.AddAssignmentWithName("Lab 2");
            ImportRubricItem importer = new ImportRubricItem(ruFile);
            importer.CopyRubricItemJoinFileToDB(new ImportSettings
            {
                id_assignment_target_assignment = DBHelper.CurrentAssignmentID,
                id_rubric_item_from_temp_db = importer.GetAllRubricItemIdsInTempDb(),
                permanent_db_context = DBHelper.DBcontext1,
                temp_db_context = importer.db_context_for_temp_Db
            });
            DBHelper.UpdateOrAddRubricItemJoinFiles();

            RubricItemJoinFile imported = Config.RubricItemsCombined.Single();
            Assert.Equal(("Bracket", @"C:\answers\bracket.SLDPRT", 60L, 1L), (imported.Name, imported.FilePath, imported.PercentOfTotalGrade.Value, imported.DoCompareVolume.Value));
            // The import creates new rows rather than reusing the source's ids, and assignment 1
            // still has its single item.
            Assert.NotEqual((original.IdRubricItem, original.File_Id), (imported.IdRubricItem, imported.File_Id));
            Assert.Equal(1, DBHelper.DBcontext1.RubricItems.Count(r => r.Assignment_Id == 1));
        }
    }
}
