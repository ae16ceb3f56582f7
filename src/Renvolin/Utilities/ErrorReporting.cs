using System;
using System.IO;
using Renvolin.ConfigurationNS;

namespace Renvolin.Utilities
{
    /// <summary>
    /// Reports an error to the message log and appends it to errors.log in the app's data folder.
    /// </summary>
    public static class ErrorReporting
    {
        internal static readonly string errorFileName = "errors.log";

        public static void ReportError(Exception e)
        {
            M.SendMessage("Error: " + e.Message);
            try
            {
                if (Directory.Exists(Config.appDataFolderPath))
                {
                    System.IO.File.AppendAllText(Path.Combine(Config.appDataFolderPath, errorFileName),
                        DateTime.Now.ToString("s") + " " + e + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // The report itself must not fail the caller.
            }
        }
    }
}
