/*
 * Records a file's type and full path, linked to one StudentFile_has_RubricItemData row by its id.
 */
namespace Renvolin.Database
{
    using System;
    
    public class CustomFile
    {
        public long idCustomFiles { get; set; }
        public string Type { get; set; }
        public string FullFilePath { get; set; }
        public long idStudentFileWithRubricItemData { get; set; }
    
        public virtual StudentFile_has_RubricItemData StudentFile_has_RubricItemData { get; set; }
    }
}
