using System.Collections.Generic;
using System.ComponentModel;

namespace Renvolin.Database
{
    /// <summary>
    /// Writes rubric items to a .ru file: a small database of the program's own schema, made
    /// through the program's database creation path, that holds the items with their correct
    /// answer files. The constructor does the work.
    /// </summary>
    public class ExportRubricItem
    {
        /// <summary>
        /// replaceExistingFile starts a new file where one already is; otherwise the items are
        /// added to the rubric items it holds.
        /// </summary>
        public ExportRubricItem(string filePath, List<RubricItemJoinFile> items, bool replaceExistingFile)
        {
            if (replaceExistingFile && System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }
            using (mainEntities1 db_context_of_file = OpenRubricItemFile(filePath))
            {
                DBHelper.UpdateOrAddRubricItemJoinFiles_Generic(new BindingList<RubricItemJoinFile>(items), db_context_of_file);
            }
        }

        /// <summary>
        /// Opens a .ru file, creating it or bringing it up to the current schema first.
        /// </summary>
        internal static mainEntities1 OpenRubricItemFile(string filePath)
        {
            return DBHelper.ConnectToDB(new DBsetup().PrepareDBforUse(filePath).newConnectionString);
        }
    }
}
