using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Data.SqlClient;

namespace Renvolin.DataProcessing
{
    internal class StudentFolder
    {
        // Tracks that a student submission folder sent from GradeScope has been unzipped or not. 
        // Also handles getting files with specified extensions from a user folder. 
        internal string folderPath;
        internal string userName;
        internal bool isZippedFolder;
        internal int studentID;
        internal bool unzipError = false;
        string unzippedFolderPath;
        List<string> swFilesInFolder;

        internal StudentFolder(string folderPath)
        {
            this.folderPath = folderPath;
            this.userName = Data.AssignmentHelper.ExtractUserName(folderPath);
            this.isZippedFolder = string.Equals(Path.GetExtension(folderPath), ".zip", StringComparison.OrdinalIgnoreCase);
        }

        internal List<string> GetSOLIDWORKSfilesInFolder()
        {
            // Searches every subdirectory, and caches the list so
            // ReportNumFilesSubmitedByStudentInFolder can count it later.
            swFilesInFolder = Data.SWFile.GetSWFilesList(GetUnzippedName(), SearchOption.AllDirectories);
            return swFilesInFolder;
        }

        internal string GetUnzippedName()
        {
            if (isZippedFolder)
            {
                // For a zipped submission the unpacked folder sits beside the zip, in the zip's
                // parent directory, and is named after userName rather than the zip.
                string zipName = Path.GetDirectoryName(folderPath);   // could be something like 4131432_2873.zip
                unzippedFolderPath = Path.Combine(zipName, userName);
            }
            else
                unzippedFolderPath = folderPath;
            return unzippedFolderPath;
        }

        internal string ReportNumFilesSubmitedByStudentInFolder()
        {
            // Returns an empty string until GetSOLIDWORKSfilesInFolder has run, because the cached
            // list is still null.
            if (swFilesInFolder != null)
                // Call only after GetSOLIDWORKSfilesInFolder is executed. Exception handling is not handled in here. 
                return userName.Replace(',','_') + " submitted " + swFilesInFolder.Count() + " SW file(s)";
            else
                return "";
        }

    }

    public class D1RubricItemData
    {
        internal long RubricItemID;
        internal int KolSmirnTestScore;
        internal int RawD1score;
        internal int ScaledRawScore;
        internal double NormalizedD1Score;
        internal double ScaledNormalizedScore;
        internal double ScalingFactor;

        /// <summary>
        /// Zero scores against a rubric item, for a file that could not be compared.
        /// </summary>
        internal static D1RubricItemData FillEmpty(long idRubricItem)
        {
            return new D1RubricItemData() { RubricItemID = idRubricItem };
        }
    }
}
