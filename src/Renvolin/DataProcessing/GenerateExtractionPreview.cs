/*
 * Builds the rows for an extraction preview, one row per candidate submission found according to
 * Config.SelectedAssignmentType. For each path it takes the file or folder name, pulls a username
 * out of it, and looks that username up in the database. When a student matches, it copies the
 * email and names into the row.
 */
using Renvolin.Data;
using Renvolin.Windows;
using System.ComponentModel;
using Renvolin.ConfigurationNS;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Renvolin.Database;

namespace Renvolin.DataProcessing
{
    class GenerateExtractionPreview
    {
        /// <summary>
        /// Reads Config on every call and returns a new list each time. Rows whose username is
        /// empty or has no matching student keep only the path, file name and username.
        /// </summary>
        public BindingList<ExtractedFilePreviewRow> GetTheData()
        {
            BindingList<ExtractedFilePreviewRow> b = new BindingList<ExtractedFilePreviewRow>();
            List<string> listToBeAnalyzed = new List<string>();

            if (Config.SelectedAssignmentType == AssignmentTypes_e.swFile)
            {
                // Only files directly in the root folder are listed; subfolders are not searched.
                listToBeAnalyzed = SWFile.GetSWFilesList(Config.RootPath, SearchOption.TopDirectoryOnly);
            }
            else if (Config.SelectedAssignmentType == AssignmentTypes_e.specificFilesGiven)
            {
                listToBeAnalyzed = Config.filesToIndividuallyAnalyze;
            }
            else if (Config.SelectedAssignmentType == AssignmentTypes_e.zippedfolders)
            {
                listToBeAnalyzed = Directory.GetFiles(Config.RootPath, "*.zip").ToList();
            }
            else
            {
                // Any other assignment type treats each immediate subfolder of the root as one
                // submission.
                listToBeAnalyzed = Directory.GetDirectories(Config.RootPath).ToList();
            }

            foreach (var item in listToBeAnalyzed)
            {
                ExtractedFilePreviewRow r = new ExtractedFilePreviewRow();
                r.Fullpath = item;
                // For a folder path without a trailing separator, Path.GetFileName returns the
                // last folder name, so folder names also feed username extraction.
                r.FileName = Path.GetFileName(item);

                r.ExtractedUserName = AssignmentHelper.ExtractUserName(r.FileName);
                //grab matching info from student if it exists
                if (r.ExtractedUserName != "")
                {
                    Student s = DBHelper.GetStudentDataUsingExtractedUserName(r.ExtractedUserName);
                    if (s != null)
                    {
                        r.Email = s.EmailAddress;
                        r.Firstname = s.FirstName;
                        r.Lastname = s.LastName;
                    }
                }


                b.Add(r);
            }

            return b;

        }
    }
}
