/*
 * Builds one Excel workbook of grading output with ClosedXML. The constructor creates the
 * worksheets, and separate writer methods fill them through an OutputFileUtility cursor that
 * writes a cell and moves right, or moves down to the next row. Raw data and the summary read from
 * DBHelper, the grade sheets read file grades held by a GraderProcessor, and the plagiarism sheet
 * reads flagged ids from a CheckForCheating result. The mail-merge sheet writer stores its column
 * names in a field that WriteWordDocMailMerge later passes on, so it must run first. SaveWorkBook
 * then writes the whole workbook to one path, and each writer method catches its own exceptions
 * instead of throwing them to the caller.
 */
using ClosedXML.Excel;
using Renvolin.ConfigurationNS;
using Renvolin.Database;
using Renvolin.DataProcessing.RubricItems;
using Renvolin.MailMerge;
using Renvolin.UI.Windows;
using Renvolin.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Renvolin.DataProcessing
{
    /// <summary>
    /// This class writes summary and analysis information about how Garterel processed the data. 
    /// </summary>
    public class GenerateOutputFileUtility
    {
        /// <summary>
        /// Holds every worksheet below in memory; nothing reaches disk until SaveWorkBook calls
        /// SaveAs.
        /// </summary>
        private XLWorkbook workbook;
        /// <summary>
        /// Unlike the other sheet fields this one is internal, so other code in the same assembly
        /// can reach the Summary sheet directly.
        /// </summary>
        internal IXLWorksheet summarySheet;
        /// <summary>
        /// Set by WriteMailMergeSpreadSheetOutputFile from the header it writes and read later by
        /// WriteWordDocMailMerge; it stays null until that header write succeeds.
        /// </summary>
        private List<string> MailMergeColumnNames;

        private readonly IXLWorksheet rawDataWorkSheet;
        private readonly IXLWorksheet cheatingAnalysisSheet;
        /// <summary>
        /// The three grade sheet fields stay null when the constructor receives zero or fewer
        /// rubric items, because they are only added for a positive count.
        /// </summary>
        private readonly IXLWorksheet GradesOutputFile1Sheet;
        private readonly IXLWorksheet assignmentExcelSheet;
        private readonly IXLWorksheet mailmergeExcelSheet;
        /// <summary>
        /// Bullet lines for the Summary sheet that describe the grade sheets; GenerateSummarySheet
        /// writes them only when the database holds rubric items. The fourth and fifth entries
        /// start with an arrow and are written as their own bullets after the mail merge entry.
        /// </summary>
        private readonly List<string> summaryPoints = new List<string> { "File Grades - Contains information about how Garterel graded every file using the rubric items.",
            "Assignment Grades - Contains information about how Garterel combined multiple file grades and late penalties to compute the student's entire grade. ",
            "Mail Merge - (Best Grading Summary) ", "--> Shows how a student's assignment was calculated. Each row is for a single student.",
            "--> A copy of this sheet is used to generate the mail-merge Micrsoft Word document."};

        /// <summary>
        /// Creates the sheets in tab order: Summary, Raw Data, then the three grade sheets only
        /// when numberOfRubricItems is positive, and Plagiarism Analysis last. For example, 0
        /// rubric items gives 3 sheets and 4 rubric items gives 6.
        /// </summary>
        public GenerateOutputFileUtility(int numberOfRubricItems)
        {
            this.workbook = new XLWorkbook();
            this.summarySheet = this.workbook.Worksheets.Add("Summary");
            this.rawDataWorkSheet = this.workbook.Worksheets.Add("Raw Data");
            if (numberOfRubricItems > 0)
            {     // if there are rubric items, then these sheets will be added
                this.GradesOutputFile1Sheet = this.workbook.Worksheets.Add("File Grades");
                this.assignmentExcelSheet = this.workbook.Worksheets.Add("Assignment Grades");
                this.mailmergeExcelSheet = this.workbook.Worksheets.Add("Total Grade (for mailmerge)");
            }
            this.cheatingAnalysisSheet = this.workbook.Worksheets.Add("Plagiarism Analysis");
        }
        /// <summary>
        /// Returns the workbook's worksheet collection, in the order the constructor added the
        /// sheets.
        /// </summary>
        public IXLWorksheets GetSheets() { return this.workbook.Worksheets; }

        /// <summary>
        /// Writes a csv file that is the equivalent of the datagrid with the extracted properties and other info
        /// </summary>
        public string GenerateRawDataOutput()
        {
            // Collects error text for the caller; it stays empty when no exception is caught, so
            // an empty return string means the raw data sheet was written without error.
            StringBuilder message = new StringBuilder();

            // Both lists are read before the try block, so an exception from these database calls
            // is not turned into a message and propagates to the caller.
            var rubricItems = DBHelper.GetListOfRubricItemJoinFile();
            var filesAndStudlents = DBHelper.GetListOfFileAndStudentData();
            try
            {
                // Disposed at the end of the block; every writer below follows the same pattern of
                // one worksheet paired with one output path from Config.
                using (OutputFileUtility exportData = new OutputFileUtility(rawDataWorkSheet, Config.outFile))
                {
                    //Core File Info (ID, name), followed by Extracted Property Names, then Rubric Item Names
                    exportData.WriteCoreFileInfoColumnNamesToFile();
                    // The same rubricItems list is passed later to WriteRubricDataToRow for each
                    // file, so the per-file rubric cells follow this header's order.
                    exportData.WriteRubricColumnNames(rubricItems);
                    exportData.MoveDown();
                    // Feature and drawing view column names each get their own header row only
                    // when feature export is on; the per-file loop checks the same flag before
                    // writing that data.
                    if (Config.ExportFeatureData)
                    {
                        exportData.WriteFeatureColumnNames();
                        exportData.MoveDown();
                        exportData.WriteDrawingViewColumnNames();
                        exportData.MoveDown();
                    }

                    // With no rubric items the detail rows and their MoveDown are skipped
                    // entirely, so no extra row is left above the file rows.
                    if (rubricItems.Count > 0)
                    {  // if there are any rubric items
                        exportData.WriteRubricItemDataToRows(rubricItems);
                        exportData.MoveDown();
                    }

                    
                    // Each file gets its core row with rubric cells and error messages, then its
                    // feature and drawing view rows when feature export is on, before two MoveDown
                    // calls end the file.
                    foreach (var f in filesAndStudlents)
                    {
                        exportData.WriteCoreFileInfoToRow(f);
                        exportData.WriteRubricDataToRow(f, rubricItems);
                        exportData.WriteErrorMessagesToRow(f);
                        exportData.MoveDown();
                        if (Config.ExportFeatureData)
                        {
                            exportData.WriteFeatureDataToMultipleRows(f);
                            exportData.WriteDrawingViewDataToMultipleRows(f);
                        }
                        exportData.MoveDown(); // anything after this line is for the next file
                    }

                    // Written once after all files, using the same rubric item list as the header.
                    exportData.WriteEstimatedErrorRow(rubricItems);
                    exportData.MoveDown();

                    exportData.WriteWelraLixEndingInfo();
                }
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                // Missing directory and denied access produce short messages without error
                // reporting; only other exceptions reach the last catch and ErrorReporting. The
                // specific catches must stay ahead of the general one.
                message.AppendLine("Not a valid output path");
            }
            catch (System.UnauthorizedAccessException) // if the tool doesn't have permission to write to the file
            {
                message.AppendLine("Permission is denied to write the output file");
            }
            catch (Exception exception)
            {
                // ToString includes the exception type, message and stack trace, so the full text
                // goes into the returned message as well as being reported.
                message.AppendLine("An Exception was thrown " + exception.ToString());
                ErrorReporting.ReportError(exception);
            }
            return message.ToString();
        }

        /// <summary>
        /// Writes one row per rubric item per student to the File Grades sheet. For example, 2
        /// students graded on 3 rubric items give 6 rows, grouped by student in the order of
        /// g.Filegrades.
        /// </summary>
        internal void WriteFileGradesToOutputFiles(GraderProcessor g)
        {
            try
            {
                // Needs GradesOutputFile1Sheet, which the constructor only creates when there are
                // rubric items.
                using (OutputFileUtility exportData = new OutputFileUtility(GradesOutputFile1Sheet, Config.GradesOutputFile1))
                {
                    exportData.WriteColumnNamesToFile_ForGradesFile1();
                    foreach (var fgrade in g.Filegrades)
                    {
                        foreach (var singleGradeFile in fgrade.fileGradesForEachRubricItem)
                        {
                            WriteStudentFileGradeRow_MoveDown(exportData, singleGradeFile, g);
                        }
                    }
                    // This MoveDown comes after the last row's own MoveDown, which separates the
                    // grade rows from the ending info.
                    exportData.MoveDown();
                    exportData.WriteWelraLixEndingInfo();
                }
            }
            catch (Exception er)
            {
                // Failures are reported and swallowed, so the caller gets no signal that the sheet
                // may be incomplete.
                ErrorReporting.ReportError(er);
            }
        }

        /// <summary>
        /// Queries the database for the file and student details by idStudentFile once for each
        /// row, then writes the core file info, the rubric item name and the filled grade cells
        /// before ending the row.
        /// </summary>
        private void WriteStudentFileGradeRow_MoveDown(OutputFileUtility export, FilledOutRubricItemScores singleGradeFile, GraderProcessor g)
        {
            FileAndStudentData singleFileData = g.db.GetSingleFileStudentData(singleGradeFile.idStudentFile);
            export.WriteCoreFileInfoToRow(singleFileData);
            export.WriteCellMoveRight(singleGradeFile.RubricItemName);
            export.WriteFilledFileGradeData(singleGradeFile);
            export.MoveDown();
        }

        public void SaveWorkBook()
        {
            // Writes every worksheet held in memory to the combined Excel path; call it after all
            // writer methods so their content is included. It has no try block, so save failures
            // reach the caller.
            this.workbook.SaveAs(Config.combinedOutputFiles_Excel);
        }

        /// <summary>
        /// Writes one row per student to the Assignment Grades sheet; the rubric list read from
        /// g.db drives both the header and every row.
        /// </summary>
        internal void WriteAssignmentGradesToFile(GraderProcessor g)
        {
            try
            {
                using (OutputFileUtility exportData = new OutputFileUtility(assignmentExcelSheet, Config.GradesOutputFileCombined2_CSV))
                {
                    List<RubricItemJoinFile> rubricItems = g.db.GetRubricItemJoinFilesForAssignment();
                    exportData.WriteColumnNamesToFile_ForGradesCombined2(rubricItems);
                    foreach (var fgrade in g.Filegrades)
                    {
                        WriteSingleStudentAssignmentGradeRow(fgrade, exportData, rubricItems);
                    }
                    exportData.MoveDown();

                    exportData.WriteWelraLixEndingInfo();
                }
            }
            catch (Exception er)
            {
                ErrorReporting.ReportError(er);
            }
        }

        /// <summary>
        /// Row layout: student ID cells, one grade per rubric item in rubricItems order, the
        /// pre-late grade and late penalty only when CheckIfLate is on, and the total last. With 3
        /// rubric items and late checking on, that is the ID cells plus 6 grade cells.
        /// </summary>
        private void WriteSingleStudentAssignmentGradeRow(StudentAndFileGrades fgrade, OutputFileUtility export, List<RubricItemJoinFile> rubricItems)
        {
            export.StudentIDInfoToFile_using_StudentAndFileGradessAndFiles(fgrade); // Student ID Info to row and move right one column
            foreach (var ru in rubricItems)
            {
                // List.Find returns the first score whose rubric item id matches, so if several
                // share an id only the first is written.
                var filledOutRubric = fgrade.fileGradesForEachRubricItem.Find(f => f.idRubricItem == ru.IdRubricItem);
                // N2 gives two decimals with group separators in the current culture, so 87.5
                // becomes 87.50 and 1234.567 becomes 1,234.57 under an English culture.
                export.WriteCellMoveRight(filledOutRubric.fileGrade.ToString("N2"));
            }

            // With CheckIfLate off both late columns are left out, and the total follows the last
            // rubric grade directly.
            if (Config.CheckIfLate)
            {
                export.WriteCellMoveRight(fgrade.PreLateAssignmentGrade.ToString("N2")); //prelate grade
                export.WriteCellMoveRight(fgrade.LatePenaltyPointsOff.ToString("N2")); // late penalty points that were applied
            }

            export.WriteCellMoveRight(fgrade.TotalAssignmentGrade.ToString("N2"));// total grade
            export.MoveDown();
        }

        // - Most Useful Spreadsheet
        //  - Plagiarism data
        //  - Indiviudal rubric grades
        //  - Total grade, prelate points, late penalty points
        internal void WriteMailMergeSpreadSheetOutputFile(GraderProcessor g)
        {
            try
            {
                // Unlike the other sheet writers, no trailing MoveDown or ending info follows the
                // student rows on this sheet.
                using (OutputFileUtility exportData = new OutputFileUtility(mailmergeExcelSheet, Config.MailMergeCompatibleGradesFile_CSV))
                {
                    // The same rubric list is passed to the header writer and to every row, so the
                    // per-rubric column groups follow one order.
                    List<RubricItemJoinFile> rubricItems = g.db.GetRubricItemJoinFilesForAssignment();
                    // The returned names are kept for WriteWordDocMailMerge; if the header write
                    // throws, this assignment never happens and the field keeps its earlier value.
                    this.MailMergeColumnNames = exportData.WriteColumnNamesToFile_ForMailMergeGrades(rubricItems);
                    foreach (var fgrade in g.Filegrades)
                    {
                        WriteMailMerge_SpreadSheet_Row(fgrade, exportData, rubricItems);
                    }
                }
            }
            catch (Exception er)
            {
                ErrorReporting.ReportError(er);
            }
        }

        /// <summary>
        /// Same layout as the assignment grade row, except that each rubric item expands to a
        /// group: the file path, the cells from every registered RubricGradingItem, then the file
        /// grade.
        /// </summary>
        private void WriteMailMerge_SpreadSheet_Row(StudentAndFileGrades fgrade, OutputFileUtility export, List<RubricItemJoinFile> rubricItems)
        {
            export.StudentIDInfoToFile_using_StudentAndFileGradessAndFiles(fgrade); // Student ID Info to row and move right one column
            
            foreach (var ru in rubricItems)
            {
                var filledOutRubric = fgrade.fileGradesForEachRubricItem.Find(f => f.idRubricItem == ru.IdRubricItem);
                WriteGrade_MailMerge_FilledOutRubricData(filledOutRubric, ru, export);
            }

            if (Config.CheckIfLate)
            {
                export.WriteCellMoveRight(fgrade.PreLateAssignmentGrade.ToString("N2")); //prelate grade
                export.WriteCellMoveRight(fgrade.LatePenaltyPointsOff.ToString("N2")); // late penalty points that were applied
            }

            export.WriteCellMoveRight(fgrade.TotalAssignmentGrade.ToString("N2"));// total grade

            export.MoveDown();
        }

        //Writes grades for each file. If a single file has multiple grades all will be written.
        private void WriteGrade_MailMerge_FilledOutRubricData(FilledOutRubricItemScores ff, RubricItemJoinFile ru, OutputFileUtility export)
        {
            //Writes the rubric grade points for a single file  //////////////
            export.WriteCellMoveRight(ff.filePath);
            
            // Each entry in the static RubricGradingItem.allRubricGradingItems list writes its own
            // cells for this file, so the group's width depends on that list and on what each
            // entry writes.
            foreach (var rubricGradingItem in RubricGradingItem.allRubricGradingItems)
            {
                rubricGradingItem.WriteGrade_MailMerge(ff, ru, export);
            }

            // The file's grade closes each rubric group and uses N2 like the other grade cells.
            export.WriteCellMoveRight(ff.fileGrade.ToString("N2")); 
        }
        internal void WriteWordDocMailMerge(GraderProcessor g)
        {
            try
            {
                //write mail merge to a doc here
                string pathToMailMergeTemplateForExport = Config.mailMergeWordDocxFilePath;
                string csvFilePathForMailMergeData = Config.MailMergeCompatibleGradesFile_CSV;
                // The new object is not kept, so all its work happens in the constructor. It
                // receives the template path, the same CSV path that
                // WriteMailMergeSpreadSheetOutputFile wrote through, and the column names that
                // method stored.
                new GenerateMailMergeDoc(pathToMailMergeTemplateForExport, csvFilePathForMailMergeData, MailMergeColumnNames);
            }
            catch (Exception er)
            {
                ErrorReporting.ReportError(er);
            }
        }

        /// <summary>
        /// Writes the plagiarism sections in a fixed order, each only when its Config check is on:
        /// inconsistent saved by name, duplicate saved by name across students, duplicate creation
        /// date, creation date below two standard deviations, creation date older than the allowed
        /// date, short edit time by two standard deviations, and edit time below the set minimum.
        /// </summary>
        internal void WritePlagiarismAnalysisToOutputFile(CheckForCheating cheat)
        {
            try
            {
                // exports plagiarism stuff
                using (OutputFileUtility exportPlag = new OutputFileUtility(cheatingAnalysisSheet, Config.CheatingAnaysisOutFile))
                {
                    // All files are loaded once, and every flagged id is matched against this list
                    // in memory instead of being queried one at a time.
                    var allFiles = DBHelper.GetListOfFileAndStudentData();
                    exportPlag.WriteCoreFileInfoColumnNamesToFile();
                    exportPlag.WriteRubricColumnNames(new List<RubricItemJoinFile>()); // write rubric items for a more comprehensive grading summary 
                    exportPlag.MoveDown();

                    WriteCheckInconsistentSavedByName(exportPlag, allFiles, cheat);

                    WriteCheckDuplicateSavedByNameDifferentStudents(exportPlag, allFiles, cheat);

                    WriteCheckDuplicateCreationDate(exportPlag, allFiles, cheat);

                    WriteCheckCreationDateLessThan2STDEV(exportPlag, allFiles, cheat);

                    WriteCheckCreationDateLessThanSpecifiedValue(exportPlag, allFiles, cheat);

                    WriteUnreasonableShortEditTime(exportPlag, allFiles, cheat);

                    WriteEditTimeLessThanSpecifiedValue(exportPlag, allFiles, cheat);


                    exportPlag.MoveDown();
                    exportPlag.WriteWelraLixEndingInfo();
                }
            }
            catch (Exception er)
            {
                ErrorReporting.ReportError(er);
            }
        }

        /// <summary>
        /// Section for edit times under Config.EditTimeMinValueAllowed minutes; with no flagged ids
        /// a single note line replaces the heading. Every enabled section ends with one extra
        /// MoveDown that separates it from the next.
        /// </summary>
        private void WriteEditTimeLessThanSpecifiedValue(OutputFileUtility export, List<FileAndStudentData> allFiles, CheckForCheating cheat)
        {
            if (Config.CheckEditTimeShorterThanSpecifiedValue) // edit time shorter than specified value
            {
                var pData = cheat.pData;
                var mess2 = string.Format("The edit time is less than the specified value of {0} minutes", Config.EditTimeMinValueAllowed);
                if (pData.editTimeLessThanMinTimeAllowed_fileIds.Count > 0)
                {
                    export.WriteCellMoveRight(mess2);
                    export.MoveDown();
                    foreach (var item in pData.editTimeLessThanMinTimeAllowed_fileIds)
                    {
                        FindTheFileWriteMoveDown(item, allFiles, export);
                    }
                }
                else
                {
                    export.WriteCellMoveRight("No files flagged for short edit time. ");
                    export.MoveDown();
                }
                export.MoveDown();
            }
        }

        private void WriteUnreasonableShortEditTime(OutputFileUtility export, List<FileAndStudentData> allFiles, CheckForCheating cheat)
        {
            if (Config.CheckTimeSpentEditingLessThan2STDEV) // for short edit time
            {
                var pData = cheat.pData;
                var mess1 = string.Format("The edit time is very short (less than 2 stdev from average.");
                var mess2 = string.Format("Average Edit Time in Minutes: {0}. Stdev Edit Time in Minutes: {1}: Edit times longer than 30 days were removed.", pData.AverageEditTimeMinutes, pData.EditTimeStDev);
                var mess3 = string.Format("(Avg) - 2*stdev in Minutes: {0}.", pData.minus2stdev_EditTime_Minutes);
                // The average, standard deviation and cutoff lines are written whether or not any
                // file is flagged, so the thresholds appear even when nothing is flagged; only the
                // first line differs.
                if (pData.editTime_lessThan2stdev_fileIds.Count > 0)
                {
                    export.WriteCellMoveRight(mess1);
                    export.MoveDown();
                    export.WriteCellMoveRight(mess2);
                    export.MoveDown();
                    export.WriteCellMoveRight(mess3);
                    export.MoveDown();
                    foreach (var item in pData.editTime_lessThan2stdev_fileIds)
                    {
                        FindTheFileWriteMoveDown(item, allFiles, export);
                    }
                }
                else
                {
                    export.WriteCellMoveRight("No files flagged for short edit time. ");
                    export.MoveDown();
                    export.WriteCellMoveRight(mess2);
                    export.MoveDown();
                    export.WriteCellMoveRight(mess3);
                    export.MoveDown();
                    // The empty case ends with one more MoveDown than the flagged case before the
                    // shared MoveDown below.
                    export.MoveDown();
                }
                export.MoveDown();
            }
        }

        private void WriteCheckCreationDateLessThanSpecifiedValue(OutputFileUtility export, List<FileAndStudentData> allFiles, CheckForCheating cheat)
        {
            if (Config.CheckCreationDateLessThanSpecifiedValue) // check this after the duplicates because it might be useful
            {
                var pData = cheat.pData;
                // Unlike the edit time sections, the allowed date is shown only when at least one
                // file is flagged.
                if (pData.oldFiles_idFile.Count > 0)
                {
                    var mess1 = string.Format("The creation date is older the allowed date");
                    var mess2 = string.Format("Allowed Date: {0}", Config.OldestAllowedCreationDate);
                    export.WriteCellMoveRight(mess1);
                    export.MoveDown();
                    export.WriteCellMoveRight(mess2);
                    export.MoveDown();
                    foreach (var item in pData.oldFiles_idFile)
                    {
                        FindTheFileWriteMoveDown(item, allFiles, export);
                    }
                }
                else
                {
                    export.WriteCellMoveRight("No files flagged for being older than the allowed date");
                    export.MoveDown();
                }
                export.MoveDown();
            }
        }

        private void WriteCheckCreationDateLessThan2STDEV(OutputFileUtility export, List<FileAndStudentData> allFiles, CheckForCheating cheat)
        {
            if (Config.CheckCreationDateLessThan2STDEV) // check this after the duplicates because it might be useful
            {
                var pData = cheat.pData;
                // The heading, the average date and the cutoff at the average minus two standard
                // deviations appear only when some file falls below that cutoff; otherwise one
                // note line replaces them.
                if (pData.lessThan2Stdev_idFiles.Count > 0)
                {
                    var mess1 = string.Format("The creation date is older than 2 stdev from the average");
                    var mess2 = string.Format("Average: {0}", pData.AverageCreationDate);
                    var mess3 = string.Format("Aveage minus 2 stdev: {0}", pData.Minus2Stdev);
                    export.WriteCellMoveRight(mess1);
                    export.MoveDown();
                    export.WriteCellMoveRight(mess2);
                    export.MoveDown();
                    export.WriteCellMoveRight(mess3);
                    export.MoveDown();
                    foreach (var item in pData.lessThan2Stdev_idFiles)
                    {
                        FindTheFileWriteMoveDown(item, allFiles, export);
                    }
                }
                else
                {
                    export.WriteCellMoveRight("No files flagged for being older than 2 stdev from the average");
                    export.MoveDown();
                }
                export.MoveDown();
            }
        }

        private void WriteCheckDuplicateCreationDate(OutputFileUtility export, List<FileAndStudentData> allFiles, CheckForCheating cheat)
        {
            string dupCreationText = "The creation date {0} is the same for files submitted by different students";
            // duplicate creation dates
            if (Config.CheckDuplicateCreationDate) // for duplicate created date for different students
            {
                var pData = cheat.pData;
                // Each duplicate date group gets its own heading with the shared date, then its
                // file rows and a MoveDown, so the groups are separated; the whole section then
                // gets one more MoveDown.
                if (pData.dupCreationDate.Count > 0)
                {
                    foreach (var item in pData.dupCreationDate)
                    {
                        var message = string.Format(dupCreationText, item.SameDate);
                        export.WriteCellMoveRight(message);
                        export.MoveDown();
                        foreach (var item2 in item.fileIds)
                        {
                            FindTheFileWriteMoveDown(item2, allFiles, export);
                        }
                        export.MoveDown();
                    }
                }
                else
                {
                    export.WriteCellMoveRight("No files flagged for duplicate creation date for different students");
                    export.MoveDown();
                }
                export.MoveDown();
            }
        }

        private void WriteCheckDuplicateSavedByNameDifferentStudents(OutputFileUtility export, List<FileAndStudentData> allFiles, CheckForCheating cheat)
        {
            var messBase = "The same saved by name \"{0}\" is used by more than one student";
            // check for 2 or more files submitted by different students with the same SavedByName
            if (Config.CheckDuplicateSavedByNameDifferentStudents)
            {
                var pData = cheat.pData;
                // Works like the duplicate creation date section: one heading per shared saved by
                // name, followed by that group's file rows and a MoveDown.
                if (pData.dupSavedByName.Count > 0)
                {
                    foreach (var item in pData.dupSavedByName)
                    {
                        var message = string.Format(messBase, item.DuplicateSavedByName);
                        export.WriteCellMoveRight(message);
                        export.MoveDown();
                        foreach (var item2 in item.fileIds)
                        {
                            FindTheFileWriteMoveDown(item2, allFiles, export);
                        }
                        export.MoveDown();
                    }
                }
                else
                {
                    export.WriteCellMoveRight("No files flagged for duplicate saved by name, but different students");
                    export.MoveDown();
                }
                export.MoveDown();
            }
        }

        private void WriteCheckInconsistentSavedByName(OutputFileUtility export, List<FileAndStudentData> allFiles, CheckForCheating cheat)
        {
            if (Config.CheckInconsistentSavedByName) // inconsistent saved by name
            {
                PlagiarismData pData = cheat.pData;
                if (pData.InconsistentSavedByNames_idStudent.Count > 0)
                {
                    // Each flagged student gets the same heading text; the student is identified
                    // only by the file rows that follow, which come from a per-student query on
                    // cheat.db instead of from pData.
                    foreach (var item in pData.InconsistentSavedByNames_idStudent)
                    {
                        var message = "The saved by name is NOT always the same for the files submitted by this student";
                        export.WriteCellMoveRight(message);
                        export.MoveDown();
                        // The student ID is converted to int for the lookup. Only idFile is used,
                        // and savedByName is ignored. No blank row separates one student's group from
                        // the next.
                        var files = cheat.db.GetFilesForThisStudent(Convert.ToInt32(item));
                        foreach (var (idFile, savedByName) in files)
                        {
                            FindTheFileWriteMoveDown(idFile, allFiles, export);
                        }
                    }
                }
                else
                {
                    export.WriteCellMoveRight("No files flagged for inconsistent saved by name.");
                    export.MoveDown();
                }
                export.MoveDown();
            }
        }

        /// <summary>
        /// Uses the first file in the loaded list whose id matches. When none matches, no cells are
        /// written but the cursor still moves down, so each id takes exactly one row. For ids 4 and
        /// 9 with only 4 in the list, the first row holds file 4 and the second gets nothing from
        /// this method.
        /// </summary>
        private void FindTheFileWriteMoveDown(long fileID, List<FileAndStudentData> allFilesForThisAssignment, OutputFileUtility export)
        {
            FileAndStudentData fileData = allFilesForThisAssignment.Where(x => x.IdFile == fileID).FirstOrDefault();
            if (fileData != null)
            {
                export.WriteCoreFileInfoToRow(fileData);
            }
            export.MoveDown();
        }


        /// <summary>
        /// Lists the sheets in the workbook. The grade sheet bullets depend on rubric items in the
        /// database, mirroring the constructor's rule that adds the grade sheets only when rubric
        /// items exist.
        /// </summary>
        internal void GenerateSummarySheet()
        {
            try
            {
                using (OutputFileUtility exportData = new OutputFileUtility(this.summarySheet, Config.summaryCSVfile))
                {
                    exportData.WriteFormattedHeaderCell(DBHelper.currentAssignmentName + " summary");

                    exportData.WriteCellMoveRight("This excel document contains multiple sheets:");
                    exportData.MoveDown();
                    exportData.WriteBulletPoint(string.Format("RawData - Contains basic information that Garterel extracted from each file"));
                    // Any rubric item at all turns on all five grade sheet bullets; with none,
                    // only the raw data and plagiarism bullets are written.
                    if (DBHelper.GetListOfRubricItemJoinFile().Count() > 0)
                    {
                        // this message describe what the Grades Output file contains
                        foreach (string message in summaryPoints)
                        {
                            exportData.WriteBulletPoint(message);
                        }
                    }
                    exportData.WriteBulletPoint(string.Format("Plagiarism analysis - Contains information about which files were flagged by the selected plagiarism checks."));
                    exportData.MoveDown();
                    // The metrics follow a MoveDown and are followed by another one before the
                    // ending info.
                    this.WriteSummaryMetrics(exportData);
                    exportData.MoveDown();
                    exportData.WriteWelraLixEndingInfo();
                }
            }
            catch (Exception er)
            {
                ErrorReporting.ReportError(er);
            }
        }

        /// <summary>
        /// Writes the metric lines only when there is at least one file and at least one student;
        /// if either count is zero, a single no-data line is written instead. For example, 12
        /// files, 40 features and 10 students give the lines "12 Files", "40 Features" and "10
        /// students submitted a file" under the heading.
        /// </summary>
        private void WriteSummaryMetrics(OutputFileUtility export)
        {
            try
            {
                int numberOfFiles = DBHelper.GetNumberOfFilesInSelectedAssignment();
                int numberOfFeatures = DBHelper.GetNumberOfFeaturesInSelectedAssignment();
                int numberOfStudents = DBHelper.GetNumberOfStudentsWhoSubmittedSomething();
                int numberOfDrawingViews = DBHelper.GetNumberOfDrawingViewsInSelectedAssignment();
                //export text that contains the metrics for the selected drawing assignment
                if (numberOfFiles > 0 && numberOfStudents > 0)
                {
                    export.WriteCellMoveRight(DBHelper.currentAssignmentName + " contains:");
                    export.MoveDown();
                    export.WriteCellMoveRight(numberOfFiles + " Files");
                    export.MoveDown();
                    export.WriteCellMoveRight(numberOfFeatures + " Features");
                    export.MoveDown();
                    export.WriteCellMoveRight(numberOfStudents + " students submitted a file");
                    export.MoveDown();
                }
                else
                {
                    // This branch has no MoveDown of its own, so only the shared MoveDown below
                    // ends the line.
                    export.WriteCellMoveRight(DBHelper.currentAssignmentName + " has no data.");
                }
                export.MoveDown();
            }
            catch (Exception er)
            {
                // This method's own catch means a failed count query is reported here, and
                // GenerateSummarySheet still writes the ending info afterwards.
                ErrorReporting.ReportError(er);
            }
        }
    }
}
