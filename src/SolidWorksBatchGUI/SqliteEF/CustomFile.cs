/*
 * Entity recording a typed file path tied, through idStudentFileWithRubricItemData, to one
 * StudentFile_has_RubricItemData row.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
    using System;
    
    public partial class CustomFile
    {
        public long idCustomFiles { get; set; }
        public string Type { get; set; }
        public string FullFilePath { get; set; }
        public long idStudentFileWithRubricItemData { get; set; }
    
        public virtual StudentFile_has_RubricItemData StudentFile_has_RubricItemData { get; set; }
    }
}
