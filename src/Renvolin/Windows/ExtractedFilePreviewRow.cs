namespace Renvolin.Windows
{
    /// <summary>
    /// One row of the preview grid: a file and the user details extracted for it.
    /// </summary>
    public class ExtractedFilePreviewRow
    {
        public string FileName { get; set; }
        /// <summary>
        /// ToString returns FileName so the row reads as its file where shown as text.
        /// </summary>
        public override string ToString()
        {
            return FileName;
        }
        public string ExtractedUserName { get; set; }
        public string Email { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Fullpath { get; set; }
    }
}
