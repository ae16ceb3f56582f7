/*
 * Entity storing one name-value property that belongs, through File_IdFile, to a File.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
    public partial class CustomProperty
    {
        public long idCustomProperties { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public long File_IdFile { get; set; }
    
        public virtual File File { get; set; }
    }
}
