using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace Renvolin.Database
{
    /// <summary>
    /// What to copy from a .ru file and where to: the rubric items (by their id in the file) go to
    /// the target assignment of the permanent database.
    /// </summary>
    public class ImportSettings
    {
        public long id_assignment_target_assignment;
        public List<long> id_rubric_item_from_temp_db = new List<long>();
        public mainEntities1 permanent_db_context;
        public mainEntities1 temp_db_context;
    }

    /// <summary>
    /// Reads rubric items from a .ru file (see ExportRubricItem) through its own database context.
    /// </summary>
    public class ImportRubricItem
    {
        public mainEntities1 db_context_for_temp_Db;

        public ImportRubricItem(string filePath)
        {
            db_context_for_temp_Db = ExportRubricItem.OpenRubricItemFile(filePath);
        }

        public List<long> GetAllRubricItemIdsInTempDb()
        {
            return db_context_for_temp_Db.RubricItems.Select(r => r.IdRubricItem).ToList();
        }

        /// <summary>
        /// Adds each chosen rubric item, with a new copy of its correct answer file, to the target
        /// assignment.
        /// </summary>
        public void CopyRubricItemJoinFileToDB(ImportSettings settings)
        {
            List<RubricItemJoinFile> items = settings.temp_db_context.RubricItemJoinFiles.AsNoTracking()
                .Where(r => settings.id_rubric_item_from_temp_db.Contains(r.IdRubricItem)).ToList();
            foreach (RubricItemJoinFile item in items)
            {
                // Ids 0 make new rows with new keys in the permanent database.
                item.IdRubricItem = 0;
                item.File_Id = 0;
                item.Assignment_Id = settings.id_assignment_target_assignment;
            }
            DBHelper.UpdateOrAddRubricItemJoinFiles_Generic(new BindingList<RubricItemJoinFile>(items), settings.permanent_db_context);
        }
    }
}
