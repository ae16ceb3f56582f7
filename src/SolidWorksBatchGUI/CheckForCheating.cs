/*
 * Writes a cheating-analysis report to the file named by Configuration.CheatingAnaysisOutFile. It
 * opens that file, pairs it with the given worksheet in an export manager, and writes the
 * file-info column header row. It then runs each plagiarism check whose Configuration flag is on,
 * in a fixed order. Each check is done by the database helper, which writes through the shared
 * export manager. After each check the export cursor moves down so the sections stay apart, and
 * the ending info is written last.
 */
using ClosedXML.Excel;
using System;
using System.IO;
using System.Text;

namespace SolidWorksBatchGUI
{
    class CheckForCheating
    {
        public CheckForCheating()
        {
        }

        /// <summary>
        /// The worksheet and the stream writer are handed to the same export manager, so both
        /// receive output from every check. The writer is disposed when the using block ends, so
        /// the output file is complete only after this method returns.
        /// </summary>
        internal string AnalyzeFilesForCheating(IXLWorksheet ws)
        {
            StringBuilder errorString = new StringBuilder();
            // CheatingAnaysisOutFile must already hold a path, which UpdateOutputFileNames
            // assigns. StreamWriter replaces any existing file of that name.
            using (StreamWriter sw = new StreamWriter(Configuration.CheatingAnaysisOutFile))
            {
                SolidWorksBatchGUI.Grading.ExportResultsFileManager ExportResults = new Grading.ExportResultsFileManager(ws, sw);
                System.Console.WriteLine("Analyzing assignment with id: " + SolidWorksBatchGUI.SqliteEF.DbHelperEF.CurrentAssignmentID);

                // The header row is written first and the cursor moved down, so every check writes
                // below it.
                ExportResults.WriteCoreFileInfoColumnNamesToFile();
                ExportResults.MoveDown();
                string errorCheck = null;
                if (Configuration.checkInconsistentSavedByName)
                {
                    errorCheck = SolidWorksBatchGUI.SqliteEF.DbHelperEF.CheckForInconsistantSavedByName(ExportResults);
                    ExportResults.MoveDown();
                }

                if (Configuration.checkDuplicateSavedByNameDifferentStudents)
                {
                    errorCheck = SolidWorksBatchGUI.SqliteEF.DbHelperEF.CheckForDuplicateSavedByNames(ExportResults);
                    ExportResults.MoveDown();
                }

                if (Configuration.checkDuplicateCreationDate)
                {
                    errorCheck = SolidWorksBatchGUI.SqliteEF.DbHelperEF.CheckForDuplicateCreationDatesForDifferentStudents(ExportResults);
                    ExportResults.MoveDown();
                }

                if (Configuration.checkCreationDateLessThan2STDEV)
                {
                    errorCheck = SolidWorksBatchGUI.SqliteEF.DbHelperEF.CheckForUnreasonableCreationDates(ExportResults);
                    ExportResults.MoveDown();
                }

                if (Configuration.checkCreationDateLessThanSpecifiedValue)
                {
                    errorCheck = SolidWorksBatchGUI.SqliteEF.DbHelperEF.CheckForCreationDatesBeforeSpecifiedTime(ExportResults);
                    ExportResults.MoveDown();
                }

                ExportResults.WriteWelraLixEndingInfo();
            }
            return "";
        }
    }
}
