namespace SolidWorksBatchGUI
{
    /// <summary>
    /// SWFile.GetFileType returns 1 for a file whose extension it does not recognise.
    /// </summary>
    public static class SWFileType
    {
        public const int Invalid = 1;
    }
}
