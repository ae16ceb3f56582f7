/*
 * Holds one name/value string pair attached to the File row given by File_IdFile.
 */
namespace Renvolin.Database
{
    public class CustomProperty
    {
        public long idCustomProperties { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public long File_IdFile { get; set; }
    
        public virtual File File { get; set; }
    }
}
