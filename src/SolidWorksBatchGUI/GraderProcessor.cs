/*
 * Grades student files against rubric items and exports the results, writing each table both as
 * CSV lines through a StreamWriter and as cells in a ClosedXML worksheet, using an
 * ExportResultsFileManager that keeps the current row and column. GenerateOUTPUTdotCSVfile writes
 * the raw per-file data table. CalculateAndExportGrades adds three sheets to the workbook given to
 * AssignExcelWorkbook, so that call must come first: one sheet for per-file grades, one for
 * per-assignment totals and one for mail merge. GradeFile1 scores one file against one rubric item
 * by running the volume, material, shape, center-of-mass and sketch checks in a fixed order, and
 * each check writes its own cells. The two total writers then weight each item's file grade by its
 * share of the assignment and can subtract a late penalty.
 */
using ClosedXML.Excel;
using SolidWorksBatchGUI.Grading;
using SolidWorksBatchGUI.SqliteEF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SolidWorksBatchGUI
{
    /// <summary>
    /// Only the output workbook is kept as instance state; the grading helpers are static and pass
    /// their results back through return values and the FilledOutRubricItemScores they fill in.
    /// </summary>
    class GraderProcessor
    {
        /// <summary>
        /// Set only by AssignExcelWorkbook. If it is still null, CalculateAndExportGrades fails on
        /// its first sheet access, and that method's catch turns the failure into an error message.
        /// </summary>
        private XLWorkbook outputWorkBook;

        /// <summary>
        /// Keeps a reference to the caller's workbook, and CalculateAndExportGrades adds its sheets
        /// to it. Nothing here saves the workbook, so saving it is left to the caller.
        /// </summary>
        internal void AssignExcelWorkbook(XLWorkbook workbook)
        {
            this.outputWorkBook = workbook;
        }


        /// <summary>
        /// Builds one export table in both the CSV at Configuration.outFile and the given
        /// worksheet, by moving a cursor through the rows. The order is a header row, an optional
        /// feature header row, a rubric item data row, one row per file (each followed by optional
        /// feature rows), an estimated-error row and closing info. Returns an empty string on
        /// success, or one or more error lines.
        /// </summary>
        public string GenerateOUTPUTdotCSVfile(IXLWorksheet worksheetLocal)
        {
            StringBuilder sbError = new StringBuilder();
            //get list of rubric items
            List<RubricItemJoinFile> rubricItemsforAssignment = DbHelperEF.GetListOfRubricItemJoinFile();
            // Both database reads happen before the try block. A failure while loading rubric
            // items or file data therefore reaches the caller as an exception, not as a returned
            // error string.
            List<FileAndStudentData> sfData = DbHelperEF.GetListOfFileAndStudentData();
            try
            {
                // Opening the writer is where a bad output folder or a missing write permission
                // shows up, and the matching catch blocks below handle those cases. The using
                // block closes and flushes the CSV even when a later write throws.
                using (StreamWriter outputFile = new StreamWriter(Configuration.outFile))
                {
                    var export = new ExportResultsFileManager(worksheetLocal, outputFile);

                    // Core file columns and rubric columns share the first header row. MoveDown
                    // then ends that row, so later writes start at the first column of the next
                    // row.
                    export.WriteCoreFileInfoColumnNamesToFile();

                    export.WriteRubricColumnNames(rubricItemsforAssignment);

                    export.MoveDown();

                    // The feature header row appears only when feature export is on, which matches
                    // the per-file feature rows written inside the loop below.
                    if (Configuration.ExportFeatureData)
                    {
                        export.WriteFeatureColumnNames();
                        export.MoveDown();
                    }

                    // With no rubric items, the rubric data row and its MoveDown are both skipped,
                    // so no empty row is left between the headers and the file rows.
                    if (rubricItemsforAssignment.Count > 0)
                    {
                        export.WriteRubricItemDataToRows(rubricItemsforAssignment);
                        export.MoveDown();
                    }
                    
                    //write the SWRegistration info to the file followed by the rubric item info
                    //write that to the same line as the SWregster.
                    foreach (FileAndStudentData bestMatchFile in sfData)
                    {
                        //for each file

                        //write the file info to the outputfile
                        export.WriteCoreFileInfoToRow(bestMatchFile);

                        // Rubric results and error messages continue on the same row as the file
                        // info. The order of these three calls sets the column order under the
                        // header row written above.
                        export.WriteRubricDataToRow(bestMatchFile, rubricItemsforAssignment);

                        export.WriteErrorMessagesToRow(bestMatchFile);

                        // The file row is closed before any feature rows, so a file's feature data
                        // always lies directly below that file's row.
                        export.MoveDown();

                        if (Configuration.ExportFeatureData)
                        {
                            export.WriteFeatureDataToMultipleRows(bestMatchFile);
                        }

                    }

                    // Runs once after all files, using the same rubric list that was used for the
                    // header columns.
                    export.WriteEstimatedErrorRow(rubricItemsforAssignment);
                    export.MoveDown();

                    export.WriteWelraLixEndingInfo();
                }
            }
            catch (DirectoryNotFoundException dnotFound)
            {
                // Only this short text goes back to the caller, while the exception message goes
                // to the console.
                sbError.AppendLine("Not a valid output path");
                Console.WriteLine(dnotFound.Message);
            }
            catch (UnauthorizedAccessException unautho)
            {
                sbError.AppendLine("Permission is denied to write the output file");
                Console.WriteLine(unautho.Message);
            }
            catch(Exception exi)
            {
                // The catch-all returns the whole exception text, including the stack trace, in
                // the returned string.
                sbError.AppendLine("An Exception was thrown " + exi.ToString());
            }

            // An empty result means no exception was caught while writing.
            return sbError.ToString();
        }

        /// <summary>
        /// Runs three stages in order, each with its own new worksheet and CSV writer. The first
        /// stage grades every file through DbHelperEF.GradeStudentIndividualFiles and returns
        /// per-student scores, and the two later stages read their scores only from that list. Any
        /// exception stops the remaining stages, although sheets already added stay in the
        /// workbook. Returns "Grades calculated." or the error text.
        /// </summary>
        internal string CalculateAndExportGrades()
        {
            var sbEx = new StringBuilder();
            // Replaced by the result of the grading stage. The totals and mail-merge stages take
            // each student's item scores from here and not from the database.
            List<StudentAndFileGrades> sfGrades = new List<StudentAndFileGrades>();

            try
            {
                // ClosedXML rejects a sheet name that the workbook already has. Running this
                // method twice on the same workbook therefore throws here, and the catch reports
                // that failure.
                IXLWorksheet wsSFgrades = outputWorkBook.Worksheets.Add("File Grades");

                using (StreamWriter outputFile = new StreamWriter(Configuration.GradesOutputFile1))
                {
                    var export = new ExportResultsFileManager(wsSFgrades, outputFile);

                    // The header row must be written before grading, because grading writes each
                    // file's result row through this same export object.
                    export.WriteColumnNamesToFile_ForGradesFile1();

                    // The export is passed in, so file rows are written while grading proceeds.
                    // Each returned entry holds a list of FilledOutRubricItemScores that the later
                    // stages search by rubric item id.
                    sfGrades = DbHelperEF.GradeStudentIndividualFiles(export);
                }

                IXLWorksheet worksheetFileGradesForAssignments = outputWorkBook.Worksheets.Add("Assignment Grades");
                using (StreamWriter outputFile = new StreamWriter(Configuration.GradesOutputFileCombined2))
                {
                    var export = new ExportResultsFileManager(worksheetFileGradesForAssignments, outputFile);
                    // Both later stages read the rubric list fresh and then walk it in the same
                    // order for the header row and for every student row, which keeps the columns
                    // lined up.
                    var rubricItemsForAssignment = DbHelperEF.GetListOfRubricItemJoinFile();

                    export.WriteColumnNamesToFile_ForGradesCombined2(rubricItemsForAssignment);

                    // Writes one row per student, with one grade cell per rubric item followed by
                    // the total cells.
                    ComputeTotalGradeForAssignment_UsingFileGradeScores(rubricItemsForAssignment, sfGrades, export);
                }

                IXLWorksheet worksheetMailMergeGrades = outputWorkBook.Worksheets.Add("Total Grade (for mailmerge)");
                using (StreamWriter outputFile = new StreamWriter(Configuration.MailMergeCompatibleGradesFile))
                {
                    var export = new ExportResultsFileManager(worksheetMailMergeGrades, outputFile);
                    var rubricItemsForAssignment = DbHelperEF.GetListOfRubricItemJoinFile();
                    export.WriteColumnNamesToFile_ForMailMergeGrades(rubricItemsForAssignment);
                    // Writes one row per student, with a full block of detail cells per rubric
                    // item, so the column counts depend on each item's check flags.
                    WriteFileGradesToMailMergeOutput(rubricItemsForAssignment, sfGrades, export);

                }
                sbEx.AppendLine("Grades calculated.");

            }
            catch (Exception exx)
            {
                // Any stage's failure lands here, and the message is both printed and returned.
                string strGradesEx = "Error while calculating student file grades " + exx.ToString();
                Console.WriteLine(strGradesEx);
                sbEx.AppendLine(strGradesEx);
            }

            return sbEx.ToString();
        }

        /// <summary>
        /// Writes one row per student. The row starts with the ID cells, then has a block per
        /// rubric item in list order, and ends with one or three total cells depending on late
        /// checking. Each block's width must match the header written for the same rubric list, so
        /// a student with no score for an item still gets blank cells of the same width.
        /// </summary>
        private void WriteFileGradesToMailMergeOutput(List<RubricItemJoinFile> rubricItemsForAssignment,
            List<StudentAndFileGrades> sfGrades, ExportResultsFileManager export)
        {
            foreach (var student in sfGrades)
            {
                // The weighted total starts again for each student. Items the student has no score
                // for add nothing to it.
                double assignmentGrade = 0;
                //write Student ID Names
                export.StudentIDInfoToFile_using_StudentAndFileGradessAndFiles(student);
                //write Rubric item results
                foreach (RubricItemJoinFile ru in rubricItemsForAssignment)
                {
                    long idRubric = ru.IdRubricItem;
                    double rubricItemGrade = 0;

                    // List.Find returns the first score with this rubric id, or null when the
                    // student has no score for the item.
                    FilledOutRubricItemScores rubric = student.fileGradesForEachRubricItem.Find(f => f.idRubricItem == idRubric);
                    if (rubric == null)
                    {
                        rubricItemGrade = 0;

                        // For example, the flags volume 1, material 0, shape 1, center of mass 1
                        // and sketches 0 give 1+0+1+3+0+1 = 6 blank cells. That matches the path,
                        // volume, shape and three center-of-mass cells the else branch writes. The
                        // counts agree only while each flag is 0 or 1. If any flag is null, the
                        // sum is null, the loop condition is false and no blanks are written.
                        long? numberOfFieldsUsedToGradeRubric = (ru.DoCompareVolume + ru.DoCompareMaterial + ru.DoCompareShape
                            + ru.DoCompareCenterOfMass * 3 + ru.CheckFullyDefinedSketches * 2 + 1); // +1 for file path

                        for (int j = 0; j < numberOfFieldsUsedToGradeRubric; j++)
                            export.WriteCellMoveRight(" ");

                        //subtotal
                        export.WriteCellMoveRight("0");
                    }
                    else
                        {

                        // The path comes first, and it is the extra field counted as +1 in the
                        // blank-cell sum above.
                        export.WriteCellMoveRight(rubric.filePath);

                        rubricItemGrade = rubric.fileGrade;

                        if (ru.DoCompareVolume == 1)
                        {
                            export.WriteCellMoveRight(rubric.volumeScore.ToString());
                        }
                        if (ru.DoCompareMaterial == 1)
                        {
                            export.WriteCellMoveRight(rubric.materialScore.ToString());
                        }
                        if (ru.DoCompareShape == 1)
                        {
                            // Shape and sketch scores are shown with two decimals. Volume,
                            // material and center-of-mass scores use the default number format.
                            export.WriteCellMoveRight(rubric.shapeScore.ToString("N2"));
                        }
                        if (ru.DoCompareCenterOfMass == 1)
                        {
                            export.WriteCellMoveRight(rubric.centerOfMassXScore.ToString());
                            export.WriteCellMoveRight(rubric.centerOfMassYScore.ToString());
                            export.WriteCellMoveRight(rubric.centerOfMassZScore.ToString());
                        }
                        if (ru.CheckFullyDefinedSketches == 1)
                        {
                            export.WriteCellMoveRight(rubric.SketchesScore.ToString("N2"));
                            export.WriteCellMoveRight(rubric.SketchesMessage);
                        }
                        //File Grade
                        export.WriteCellMoveRight(rubricItemGrade.ToString("N2"));
                    }
                    // The item's file grade is scaled by its share of the assignment. For example,
                    // a file grade of 80 on an item worth 25 percent adds 80*25/100 = 20 to the
                    // total.
                    var percentOfTotalGrade = Convert.ToDouble(ru.PercentOfTotalGrade) * rubricItemGrade;
                    percentOfTotalGrade = percentOfTotalGrade / 100d;
                    assignmentGrade += percentOfTotalGrade;
                }
                //sum of the rubric scores to form a total score for the assignment
                if (Configuration.CheckIfLate)
                {
                    // With late checking on, three cells are written: the total before the
                    // penalty, the penalty and the final total. Otherwise only the total is
                    // written, matching the late-penalty columns in the header.
                    export.WriteCellMoveRight(assignmentGrade.ToString("N2"));
                    // The student counts as late when any of their graded files is late, and a
                    // single penalty is then taken off the whole assignment total.
                    bool fileIsLate = student.fileGradesForEachRubricItem.Exists(aa => aa.fileIsLate);
                    double penaltyAmount = 0;
                    if (fileIsLate)
                    {
                        // For example, a total of 90 with a penalty of 10 percent gives a penalty
                        // of 9 and a final grade of 81.
                        penaltyAmount = assignmentGrade * Configuration.LatePenaltyPercentage / 100;
                    }

                    export.WriteCellMoveRight(penaltyAmount.ToString("N2"));
                    assignmentGrade = assignmentGrade - penaltyAmount;
                    export.WriteCellMoveRight(assignmentGrade.ToString("N2"));
                }
                else
                {
                    export.WriteCellMoveRight(assignmentGrade.ToString("N2"));
                }

                // Closes the student's row so that the next student starts at the first column.
                export.MoveDown();
            }
        }

        /// <summary>
        /// to be called after the individual file has been graded
        /// 
        /// </summary>
        /// <param name="rubricItemsForAssignment"></param>
        /// <param name="sfGrades"></param>
        /// <param name="export"></param>
        private void ComputeTotalGradeForAssignment_UsingFileGradeScores(List<RubricItemJoinFile> rubricItemsForAssignment, List<StudentAndFileGrades> sfGrades,
            ExportResultsFileManager export)
        {
            // Uses the same weighting and late-penalty rules as the mail-merge output, but each
            // rubric item adds a single cell, its file grade. The row width is therefore the
            // number of rubric items plus one or three total cells.
            foreach (var student in sfGrades)
            {
                //write Student ID Names
                export.StudentIDInfoToFile_using_StudentAndFileGradessAndFiles(student);
                double assignmentGrade = 0;

                foreach (RubricItemJoinFile ru in rubricItemsForAssignment)
                {
                    long idRubric = ru.IdRubricItem;
                    double rubricItemGrade = 0;

                    FilledOutRubricItemScores rubric = student.fileGradesForEachRubricItem.Find(f => f.idRubricItem == idRubric);
                    if (rubric == null)
                    {
                        // A missing score is written as 0.00 and adds nothing, so every student
                        // row keeps one cell per rubric item.
                        rubricItemGrade = 0;

                    }
                    else
                    {
                        rubricItemGrade = rubric.fileGrade;
                    }

                    // The cell holds the unweighted file grade, and only the running total uses
                    // the item's weight.
                    export.WriteCellMoveRight(rubricItemGrade.ToString("N2"));

                    var percentOfTotalGrade = Convert.ToDouble(ru.PercentOfTotalGrade) * rubricItemGrade;
                    percentOfTotalGrade = percentOfTotalGrade / 100d;

                    assignmentGrade += percentOfTotalGrade;
                }

                //sum of the rubric scores to form a total score for the assignment
                if (Configuration.CheckIfLate)
                {
                    export.WriteCellMoveRight(assignmentGrade.ToString("N2"));
                    bool fileIsLate = student.fileGradesForEachRubricItem.Exists(aa => aa.fileIsLate);
                    double penaltyAmount = 0;
                    if (fileIsLate)
                    {
                        penaltyAmount = assignmentGrade * Configuration.LatePenaltyPercentage / 100;
                    }

                    export.WriteCellMoveRight(penaltyAmount.ToString("N2"));
                    assignmentGrade = assignmentGrade - penaltyAmount;
                    export.WriteCellMoveRight(assignmentGrade.ToString("N2"));

                }
                else
                {
                    export.WriteCellMoveRight(assignmentGrade.ToString("N2"));
                }

                export.MoveDown();

            }
        }

        /// <summary>
        /// Builds two header rows for the mail-merge layout. Worksheet row 2 and the second CSV
        /// line hold the column labels, and worksheet row 1 and the first CSV line hold the column
        /// indexes 0 to n-1. The blocks per rubric item follow the same flag checks and order as
        /// WriteFileGradesToMailMergeOutput.
        /// </summary>
        private void WriteColumnNamesToFile_ForMailMergeGrades(StreamWriter outputFile, List<RubricItemJoinFile> rubricItemsForAssignment, IXLWorksheet ws)
        {
            // Labels start on row 2 because row 1 is filled with the index numbers after the label
            // count is known.
            int rowNum = 2;
            int colNum = 1;
            //firstline of file is the upper field of the csv file
            StringBuilder evalMessagesBuilder = new StringBuilder();
            // Every label added to the CSV builder ends in a comma, and the comma count below
            // relies on that.
            evalMessagesBuilder.Append("Username ,");
            ws.Cell(rowNum, colNum).Value = "Username"; colNum++;
            string evalString = "";

            // These three columns appear only when the configuration includes e-mail and names.
            if (Configuration.IncludeStudentEmailFirstLastNameInRubric)
            {
                evalMessagesBuilder.Append("Email,");
                ws.Cell(rowNum, colNum).Value = "Email"; colNum++;
                evalMessagesBuilder.Append("First Name ,");
                ws.Cell(rowNum, colNum).Value = "First Name"; colNum++;
                evalMessagesBuilder.Append("Last Name ,");
                ws.Cell(rowNum, colNum).Value = "Last Name"; colNum++;
            }

            foreach (RubricItemJoinFile ru in rubricItemsForAssignment)
            {
                evalMessagesBuilder.Append("File Path To Student File,");
                ws.Cell(rowNum, colNum).Value = "File Path To Student File"; colNum++;

                if (ru.DoCompareVolume == 1)
                {
                    // The label carries the item's weight and expected value, so the header shows
                    // what each score was checked against.
                    evalString = " Volume Grade of " + ru.Name + " score[" + ru.VolumePercentOfGrade + " % of File Grade](Correct value " + ru.Volume + ")";
                    evalMessagesBuilder.Append(evalString + ",");
                    ws.Cell(rowNum, colNum).Value = evalString; colNum++;
                }
                if (ru.DoCompareMaterial == 1)
                {
                    evalString = "Correct Material Grade of " + ru.Name +
                        " score [" + ru.MaterialPercentOfGrade + "% of File Grade] " +
                        "(Correct density value " + ru.Density + ")";
                    evalMessagesBuilder.Append(evalString + " ,");
                    ws.Cell(rowNum, colNum).Value = evalString; colNum++;
                }
                if (ru.DoCompareShape == 1)
                {
                    evalString = "Shape Grade of " + ru.Name +
                        " score [" + ru.ShapePercentOfGrade + "% of File Grade] (Correct value 100%)";
                    // Partial credit changes only the label text here. The column count stays the
                    // same.
                    if (ru.UsePartialCredit == 1)
                    {
                        evalString += " Partial credit applied";
                    }
                    evalMessagesBuilder.Append(evalString);
                    ws.Cell(rowNum, colNum).Value = evalString; colNum++;

                    evalMessagesBuilder.Append(",");
                }
                if (ru.DoCompareCenterOfMass == 1)
                {
                    // Each axis label shows a third of the center-of-mass weight, which is what
                    // one passing axis earns under partial credit in GradeCenterOfMass.
                    evalString = "Center of Mass Grade X of " + ru.Name + " score [" +
                        ru.CenterOfMassPercentOfGrade / 3 + "% of File Grade] " +
                        "(Correct value " + ru.CenterOfMassX + ") ";

                    evalMessagesBuilder.Append(evalString + ",");
                    ws.Cell(rowNum, colNum).Value = evalString; colNum++;

                    evalString = "Center of Mass Grade Y of " + ru.Name + " score [" +
                        ru.CenterOfMassPercentOfGrade / 3 + "% of File Grade] " +
                        "(Correct value " + ru.CenterOfMassY + ") ";
                    evalMessagesBuilder.Append(evalString + ",");
                    ws.Cell(rowNum, colNum).Value = evalString; colNum++;

                    evalString = "Center of Mass Grade Z of " + ru.Name + " score [" +
                        ru.CenterOfMassPercentOfGrade / 3 + "% of File Grade] " +
                        "(Correct value " + ru.CenterOfMassZ + ") ";
                    evalMessagesBuilder.Append(evalString + ",");
                    ws.Cell(rowNum, colNum).Value = evalString; colNum++;
                }

                // Sketch checking adds two columns, the score and the list of problem sketches,
                // which matches the two cells written per sketch check.
                if (ru.CheckFullyDefinedSketches == 1)
                {
                    evalString = "Fully Defined Sketches Grade of" + ru.Name + " score [" +
                        ru.FullyDefinedSketchPercentOfGrade + "% of File Grade] " +
                        "(Correct value 100) ";
                    evalMessagesBuilder.Append(evalString + ",");
                    ws.Cell(rowNum, colNum).Value = evalString; colNum++;
                    evalString = "List of Problem Sketches for " + ru.Name;
                    evalMessagesBuilder.Append(evalString + ",");
                    ws.Cell(rowNum, colNum).Value = evalString; colNum++;

                }

                // Every rubric block ends with a subtotal column, whichever checks are enabled.
                evalString = "Subtotal score for " + ru.Name + " [" + ru.PercentOfTotalGrade +
                    "% of Assignment Grade] ";
                evalMessagesBuilder.Append(evalString + ", ");
                ws.Cell(rowNum, colNum).Value = evalString; colNum++;

            }

            // These two labels match the first two of the three total cells written when late
            // checking is on.
            if (Configuration.CheckIfLate)
            {
                evalString = $"Total Grade before Late Penalty [Due date {Configuration.AssignmentDueDateForLateCheck.ToString("MMMM d yyyy hh:mm tt")}]";
                evalMessagesBuilder.Append(evalString + ", ");
                ws.Cell(rowNum, colNum).Value = evalString; colNum++;

                evalString = "Late Penalty [" + Configuration.LatePenaltyPercentage.ToString("N1") + "% off Grade] ";
                evalMessagesBuilder.Append(evalString + ", ");
                ws.Cell(rowNum, colNum).Value = evalString; colNum++;
            }

            // The final total column appears in both the late and the non-late layout.
            evalMessagesBuilder.Append("Total Grade ,");
            ws.Cell(rowNum, colNum).Value = "Total Grade"; colNum++;

            // the above is the left side big giant list of names.
            //in addition there should be the overall score

            // find out the number fo fields by checkinp commas
            string firstLine = evalMessagesBuilder.ToString();
            // Each label ends in one comma, so the number of split pieces minus one is the number
            // of columns. For example, "Username ,Total Grade ," splits into three pieces, which
            // gives 2.
            var commaCount = firstLine.Split(',').Length - 1;


            // second line is just the numbers 0 to n for tracking in the rubrk
            StringBuilder sb = new StringBuilder();

            // Resets the cursor to row 1 so that the index numbers sit above the labels.
            rowNum = 1; colNum = 1;
            // The indexes run from 0 to commaCount-1, one per label column, in both outputs.
            for (int i = 0; i < commaCount; i++)
            {
                sb.Append(String.Format("{0},", i));
                ws.Cell(rowNum, colNum).Value = String.Format("{0}", i); colNum++;
            }

            // The index line is written first, so the CSV has the same two-row order as the
            // worksheet.
            outputFile.WriteLine(sb.ToString()); //write teh numbers
            outputFile.WriteLine(evalMessagesBuilder.ToString()); //write the file info
        }

        /// <summary>
        /// Writes the single header row for the per-file grades table, in worksheet row 1 and on
        /// the first CSV line. After the name and file-data columns, the check columns follow the
        /// order in which GradeFile1 writes its cells: compared-against name, volume, material,
        /// shape, the three center-of-mass axes, the two sketch columns and the file grade.
        /// </summary>
        internal static void WriteColumnNamesToFile_ForGradesFile1(StreamWriter file, IXLWorksheet ws)
        {

            int rowNum = 1;
            int colNum = 1;
            //firstline of file is the upper field of the csv file
            var firstLine = new StringBuilder();
            firstLine.Append("Username ,");
            ws.Cell(rowNum, colNum).Value = "Username"; colNum++;

            // These columns appear only when the configuration includes e-mail and names.
            if (Configuration.IncludeStudentEmailFirstLastNameInRubric)
            {
                firstLine.Append("Email  ,");
                ws.Cell(rowNum, colNum).Value = "Email"; colNum++;
                firstLine.Append("First Name ,");
                ws.Cell(rowNum, colNum).Value = "First Name "; colNum++;
                firstLine.Append("Last Name ,");
                ws.Cell(rowNum, colNum).Value = "Last Name"; colNum++;
            }

            firstLine.Append("FilePath ,"); //all files are compared to this filepath
            ws.Cell(rowNum, colNum).Value = "FilePath"; colNum++;
            firstLine.Append("FileName ,");
            ws.Cell(rowNum, colNum).Value = "FileName"; colNum++;
            firstLine.Append("Type ,");
            ws.Cell(rowNum, colNum).Value = "Type"; colNum++;
            firstLine.Append("Mass ,");
            ws.Cell(rowNum, colNum).Value = "Mass"; colNum++;
            firstLine.Append("Volume ,");
            ws.Cell(rowNum, colNum).Value = "Volume"; colNum++;
            firstLine.Append("Density ,");
            ws.Cell(rowNum, colNum).Value = "Density"; colNum++;
            firstLine.Append("Center Of Mass X ,");
            ws.Cell(rowNum, colNum).Value = "Center Of Mass X"; colNum++;
            firstLine.Append("Center Of Mass Y ,");
            ws.Cell(rowNum, colNum).Value = "Center Of Mass Y"; colNum++;
            firstLine.Append("Center Of Mass Z ,");
            ws.Cell(rowNum, colNum).Value = "Center Of Mass Z"; colNum++;
            firstLine.Append("Shape ,");
            ws.Cell(rowNum, colNum).Value = "Shape"; colNum++;
            firstLine.Append("Compared Against ,");
            ws.Cell(rowNum, colNum).Value = "Compared Against"; colNum++;
            firstLine.Append("Volume Check ,");
            ws.Cell(rowNum, colNum).Value = "Volume Check "; colNum++;
            firstLine.Append("Material Check ,"); //now a correct shape has been found. just double check the assumptions
            ws.Cell(rowNum, colNum).Value = "Material Check "; colNum++;
            firstLine.Append("Shape Check and Shape Composite Score ,"); //now a correct shape has been found. just double check the assumptions
            ws.Cell(rowNum, colNum).Value = "Shape Check and Score"; colNum++;
            firstLine.Append("Center of Mass X Check ,");
            ws.Cell(rowNum, colNum).Value = "Center of Mass X Check "; colNum++;
            firstLine.Append("Center of Mass Y Check ,");
            ws.Cell(rowNum, colNum).Value = "Center of Mass Y Check "; colNum++;
            firstLine.Append("Center of Mass Z Check ,");
            ws.Cell(rowNum, colNum).Value = "Center of Mass Z Check"; colNum++;
            firstLine.Append("Sketches Fully Defined Check,");
            ws.Cell(rowNum, colNum).Value = "Sketches Fully Defined Check,d"; colNum++;
            firstLine.Append("Under Defined Sketches ,"); //number of underdefined sketches
            ws.Cell(rowNum, colNum).Value = "Under Defined Sketches ,"; colNum++;
            firstLine.Append("File Grade ,");
            ws.Cell(rowNum, colNum).Value = "File Grade "; colNum++;
            file.WriteLine(firstLine.ToString());

        }


        /// <summary>
        /// Scores one file against one rubric item and writes one row. Each check returns points
        /// already scaled by its own percent-of-grade weight, so the file grade is the sum of those
        /// points. For example, an item with volume worth 40 and material worth 60 gives 100 when
        /// both pass and 40 when only volume passes. Every check writes its cells even when
        /// disabled, so the columns stay aligned.
        /// </summary>
        internal static FilledOutRubricItemScores GradeFile1(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, double d1ShapeScore, ExportResultsFileManager export)
        {
            double possiblePointsEarned = 0;
            FilledOutRubricItemScores fRubric = new FilledOutRubricItemScores();
            StringBuilder sbEx = new StringBuilder();
            // The row starts with the core file info and the rubric item name, which fills the
            // "Compared Against" column.
            export.WriteCoreFileInfoToRow(bestMatchFile);
            export.WriteCellMoveRight(ru.Name);


            // The checks must run in this order, because each one writes its cells at the current
            // cursor position and the header assumes this sequence.
            possiblePointsEarned += GradeVolume(bestMatchFile, ru, ref fRubric, export);

            possiblePointsEarned += GradeDensity(bestMatchFile, ru, ref fRubric, export);

            possiblePointsEarned += GradeShape(bestMatchFile, ru, d1ShapeScore, ref fRubric, export);

            possiblePointsEarned += GradeCenterOfMass(bestMatchFile, ru, ref fRubric, export);

            possiblePointsEarned += GradeSketches(bestMatchFile, ru, ref fRubric, export);

            // The sum is written in the final File Grade column before the row is closed.
            export.WriteCellMoveRight(possiblePointsEarned.ToString("N2"));
            export.MoveDown();

            // The late flag comes from the file's saved date, and the total writers apply it to
            // the whole assignment.
            fRubric.fileIsLate = CheckIfFileIsLate(bestMatchFile);
            fRubric.fileGrade = possiblePointsEarned;
            fRubric.filePath = bestMatchFile.FilePath;

            return fRubric;
        }

        /// <summary>
        /// Always writes two cells, a score and a message. Scoring is all-or-nothing: 100 when no
        /// feature is a problem sketch, else 0. The weight is turned into a fraction first, so a
        /// score of 100 earns exactly the item's sketch percentage, the same as the other checks'
        /// full points.
        /// </summary>
        private static double GradeSketches(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores localFilledOutRubricScores, ExportResultsFileManager export)
        {
            double possiblePoints = 0;
            if (ru.CheckFullyDefinedSketches == 1)
            {
                double weightAllocatedToSketches = Convert.ToDouble(ru.FullyDefinedSketchPercentOfGrade) / 100d;

                var sbSketches = new StringBuilder();
                // Loads the file's features from the database on each call.
                List<Feature> featureList = DbHelperEF.GetListOfFeaturesforAFile(bestMatchFile.IdFile);

                // A file with no feature data gets "NA", an explanatory message and zero points.
                // This case is stored in the scores as 0, the same as a failed check.
                if (featureList.Count == 0)
                {
                    sbSketches.Append("No feature data exists for this file");

                    export.WriteCellMoveRight("NA");
                    export.WriteCellMoveRight(sbSketches.ToString());
                    possiblePoints = 0;
                    localFilledOutRubricScores.SketchesScore = 0;
                    localFilledOutRubricScores.SketchesMessage = sbSketches.ToString();

                    return possiblePoints;
                }

                var sketchScore = 100;

                // Only features with a nonzero FullDefined value are kept, and any kept feature
                // whose value is not 3 counts as a problem sketch.
                List<Feature> sketchList = featureList.Where(aa => aa.FullDefined != 0).ToList();
                List<Feature> problemSketches = sketchList.Where(aa => aa.FullDefined != 3).ToList();

                // A single problem sketch sets the score to 0, and the message joins one generated
                // message per problem sketch.
                if (problemSketches.Count > 0)
                {
                    sketchScore = 0;
                    // "0 is underdefined; 2 is overdefined; 3 is fully defined",
                    foreach (var sketch in problemSketches)
                    {
                        string message = export.GenerateNotFullyDefinedSketchMessage(sketch);
                        sbSketches.Append(message);
                    }
                }
                export.WriteCellMoveRight(sketchScore.ToString());
                export.WriteCellMoveRight(sbSketches.ToString());

                // For example, with the sketch weight at 20 the fraction is 0.2, so a score of 100
                // earns 20 points.
                possiblePoints = sketchScore * weightAllocatedToSketches;
                localFilledOutRubricScores.SketchesScore = sketchScore;
                localFilledOutRubricScores.SketchesMessage = sbSketches.ToString();
            }
            else
            {
                export.WriteCellMoveRight("NA");
                export.WriteCellMoveRight("NA");
            }

            return possiblePoints;
        }


        /// <summary>
        /// 1 indicates the comparison file date is later than indicated
        /// 
        /// </summary>
        /// <param name="bestMatchFile"></param>
        /// <returns></returns>
        private static bool CheckIfFileIsLate(FileAndStudentData bestMatchFile)
        {
            // A saved date strictly after the due date counts as late, so a date equal to it does
            // not. Convert.ToDateTime turns a null value into DateTime.MinValue, which counts as
            // on time. An unparsable date throws, and the exception passes out of GradeFile1.
            int dateComparable = DateTime.Compare(
            Convert.ToDateTime(bestMatchFile.SwSumInfoSavedDate),
            Configuration.AssignmentDueDateForLateCheck);
             
            // if 1, that means date1 is later
            if (dateComparable > 0)
            {
                return true;
            }
            return false; ;
        }

        /// <summary>
        /// Checks each axis of the center of mass on its own, writing one 100 or 0 cell per axis,
        /// or three "NA" cells when the check is off. Points come from the number of passing axes.
        /// </summary>
        private static double GradeCenterOfMass(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores fRubric, ExportResultsFileManager export)
        {
            double possiblePoints = 0;
            if (Convert.ToBoolean(ru.DoCompareCenterOfMass))
            {
                // This is the full weight, not a fraction, so it is also the maximum number of
                // points this check can give.
                double weightsAllocatedToCenterOfMass = Convert.ToDouble(ru.CenterOfMassPercentOfGrade);

                double[] givenLocation = new double[] {
                                Convert.ToDouble(ru.CenterOfMassX),
                                Convert.ToDouble(ru.CenterOfMassY),
                                Convert.ToDouble(ru.CenterOfMassZ) };

                double[] studentLocation = new double[] {
                                Convert.ToDouble(bestMatchFile.CenterOfMassX),
                                Convert.ToDouble(bestMatchFile.CenterOfMassY),
                                Convert.ToDouble(bestMatchFile.CenterOfMassZ) };

                // Counts the axes that fall within tolerance and drives the points below.
                int numdim = 0;
                // CenterOfMassPercentErrorAllowed is a percentage, as for the volume.
                double percentErrorAllowed = Convert.ToDouble(ru.CenterOfMassPercentErrorAllowed) / 100d;
                // The fixed range is used only when percent mode is off, and it applies the same
                // allowance to all three axes.
                var rangeErrorAllowed = Convert.ToDouble(ru.CenterOfMassRangeErrorAllowed);

                for (int i = 0; i < 3; i++)
                {
                    double allowedDifferenceInLocation = 0;
                    if (Convert.ToBoolean(ru.UsePerecentErrorForCenterOfMass))
                    {
                        // The tolerance scales with the size of the expected coordinate. When the
                        // expected coordinate is 0, the allowed difference is 0, so only an exact
                        // match passes that axis.
                        allowedDifferenceInLocation = Math.Abs(givenLocation[i] * percentErrorAllowed);
                    }
                    else
                    {
                        allowedDifferenceInLocation = rangeErrorAllowed;
                    }

                    var difference = givenLocation[i] - studentLocation[i];
                    // A difference equal to the allowance passes, so an allowance of 0 passes an
                    // exact match. An axis that fails leaves its fRubric score at its default, and
                    // only a matching axis sets it to 100.
                    if (Math.Abs(difference) <= allowedDifferenceInLocation)
                    {
                        export.WriteCellMoveRight("100");
                        numdim++;

                        if(i == 0)
                        {
                            fRubric.centerOfMassXScore = 100;
                        }
                        else if (i == 1)
                        {
                            fRubric.centerOfMassYScore = 100;
                        }
                        else if (i == 2)
                        {
                            fRubric.centerOfMassZScore = 100;
                        }
                    }
                    else
                    {
                        export.WriteCellMoveRight("0");
                    }
                }
                // With partial credit, each passing axis earns a third of the weight. For example,
                // a weight of 30 with two passing axes gives 30*2/3 = 20. Without partial credit,
                // anything short of all three axes gives 0.
                if (Convert.ToBoolean(ru.CenterOfMassPartialCredit))
                {
                    possiblePoints = weightsAllocatedToCenterOfMass * numdim / 3;
                }
                else
                {
                    if (numdim == 3)
                        possiblePoints = weightsAllocatedToCenterOfMass;
                    else
                        possiblePoints = 0;
                }
            }
            else
            {
                export.WriteCellMoveRight("NA");
                export.WriteCellMoveRight("NA");
                export.WriteCellMoveRight("NA");
            }

            return possiblePoints;
        }

        /// <summary>
        /// See if the file is correct using other metrics.  If the file is not correct using others then reduce the D1 score
        /// this function does not put a value in for the shape score, that is done at a higher level.
        /// </summary>
        /// <param name="bestMatchFile">some file it is a good match with</param>
        /// <param name="ru">Rubricentry used in comparisson</param>
        /// <param name="d1ShapeScore">the d1 score that was used to get the initial match</param>
        /// <param name="fRubric">the out parameter so we can store ht shape score</param>
        /// <param name="export">to export the grading</param>
        /// <returns></returns>
        private static double GradeShape(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, double d1ShapeScore, ref FilledOutRubricItemScores fRubric, ExportResultsFileManager export)
        {
            // Always writes one cell, or "NA" when shape checking is off.
            double possiblePoints = 0;
            if (Convert.ToBoolean(ru.DoCompareShape))
            {
                // The limit is how close the D1 score must be to 100 before the other metrics are
                // consulted.
                double shapeCheckAccuracyLimit = Convert.ToDouble(ru.EstimatedAccuracyD1scores);
                double weightAllocatedToShape = Convert.ToDouble(ru.ShapePercentOfGrade);

                bool isShapeRight = false;

                double probabilityOfBeingCorrect = 100;

                // first check with the D1 value for a low score.  If the difference is below the threshold
                var differenceFromBest = Convert.ToDouble(d1ShapeScore - probabilityOfBeingCorrect);
                // The D1 score is measured against 100. For example, with a limit of 5 a score of
                // 97 (difference 3) or 103 goes on to the other-metrics check, while 90 goes
                // straight to the partial-credit step.
                if (Math.Abs(differenceFromBest) < shapeCheckAccuracyLimit)
                {
                    // Only a D1 score within the limit and a pass on the other metrics earn full
                    // shape points.
                    bool localShapeIsRight = CheckIfFileIsCorrectUsingOtherMetrics(bestMatchFile, ru);

                    if (localShapeIsRight)
                    {
                        export.WriteCellMoveRight("100");
                        fRubric.shapeScore = 100;
                        possiblePoints = Convert.ToDouble(weightAllocatedToShape);
                        isShapeRight = true;
                    }
                    else
                    {
                        // If the other metrics disagree, the D1 score is lowered by the limit plus
                        // 1. For example, with a limit of 5 a score of 97 becomes 91, and partial
                        // credit then uses that lower value.
                        d1ShapeScore = Convert.ToDouble(d1ShapeScore - shapeCheckAccuracyLimit) - 1;
                    }
                }

                //Even teh threshold was low, allow a partial credit if it was only close by D1 
                if (!isShapeRight)
                {
                    // Partial credit scales the weight by the D1 score. For example, a score of 91
                    // with a weight of 40 gives 36.4 points, and the cell and stored shape score
                    // show 91.
                    if (Convert.ToBoolean(ru.UsePartialCredit))
                    {
                        export.WriteCellMoveRight(d1ShapeScore.ToString("N2"));
                        //Symmetry increases the number to above 100.
                        possiblePoints = (d1ShapeScore * weightAllocatedToShape / 100);
                        fRubric.shapeScore = d1ShapeScore;
                    }
                    else
                    {
                        // Without partial credit, any shape that did not fully pass gets 0.
                        export.WriteCellMoveRight("0");
                        fRubric.shapeScore = 0;
                    }
                }
            }
            else
            {
                export.WriteCellMoveRight("NA");
            }

            return possiblePoints;
        }

        /// <summary>
        /// use other metrics to check if a file is 
        /// 
        /// </summary>
        /// <param name="bestMatchFile"></param>
        /// <param name="ru"></param>
        /// <returns></returns>
        private static bool CheckIfFileIsCorrectUsingOtherMetrics(FileAndStudentData bestMatchFile, RubricItemJoinFile ru)
        {
            // Two tests must both pass. First, the principal moments divided by density must match
            // the rubric's to within an absolute 0.00001 on each axis, and this test runs only
            // when the file has an X moment. Second, the surface-area-to-volume ratio must match
            // to within a relative 0.00001. The first failing test returns false.
            var errorInComputation = 0.00001; //no real reason to use a percentage here. We want this to compute exactly right

            if (bestMatchFile.PrincipleMomentOfInertiaX != null)
            {
                // Dividing by density compares the shapes apart from the material, so the same
                // geometry in a different material can still pass.
                var bestMassNormalizedIx = bestMatchFile.PrincipleMomentOfInertiaX / bestMatchFile.Density;
                var rubricMassNormalizedIx = ru.PrincipleMomentOfInertiaX / ru.Density;
                var diff = Convert.ToDouble(bestMassNormalizedIx - rubricMassNormalizedIx);
                if (Math.Abs(diff) > errorInComputation)
                {
                    return false;
                }

                var bestMassNormalizedIy = bestMatchFile.PrincipleMomentOfInertiaY / bestMatchFile.Density;
                var rubricMassNormalizedIy = ru.PrincipleMomentOfInertiaY / ru.Density;
                diff = Convert.ToDouble(bestMassNormalizedIy - rubricMassNormalizedIy);
                if (Math.Abs(diff) > errorInComputation)
                {
                    return false;
                }

                var bestMassNormalizedIz = bestMatchFile.PrincipleMomentOfInertiaZ / bestMatchFile.Density;
                var rubricMassNormalizedIz = ru.PrincipleMomentOfInertiaZ / ru.Density;
                diff = Convert.ToDouble(bestMassNormalizedIz - rubricMassNormalizedIz);
                if (Math.Abs(diff) > errorInComputation)
                {
                    return false;
                }
            }

            // The surface-area-to-volume ratio does not depend on material.
            var bestNormalizedSurfaceArea = Convert.ToDouble(bestMatchFile.SurfaceArea / bestMatchFile.Volume);
            var rubricNormalizedsurfaceArea = Convert.ToDouble(ru.SurfaceArea / ru.Volume);

            // This test is relative to the rubric's ratio. For example, a ratio of 0.6 against
            // 0.6000003 differs by 5e-7 of the rubric ratio and passes.
            if (Math.Abs(bestNormalizedSurfaceArea - rubricNormalizedsurfaceArea) / rubricNormalizedsurfaceArea > errorInComputation)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one cell and awards either the full material weight or nothing.
        /// </summary>
        private static double GradeDensity(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores fRubric, ExportResultsFileManager export)
        {
            double possiblePoints = 0;
            if (Convert.ToBoolean(ru.DoCompareMaterial))
            {
                // This is the full weight, not a fraction, so a match earns exactly these points.
                double weightAllocatedToMaterial = Convert.ToDouble(ru.MaterialPercentOfGrade);
                //percentError of the grade that should be allocated to density. 

                double percentErrorMaterialAllowed = .001;


                // The tolerance is an absolute density difference of 0.001, and the comparison is
                // strict. For example, a rubric density of 7.85 accepts 7.8505 but rejects 7.852.
                double difference = Convert.ToDouble(bestMatchFile.Density - ru.Density);
                if (Math.Abs(difference) < percentErrorMaterialAllowed)
                {
                    export.WriteCellMoveRight("100");
                    fRubric.materialScore = 100;
                    possiblePoints = Convert.ToDouble(weightAllocatedToMaterial);
                }
                else
                {
                    export.WriteCellMoveRight("0");
                    fRubric.materialScore = 0;
                }
            }
            else
            {
                export.WriteCellMoveRight("NA");
            }

            return possiblePoints;
        }

        /// <summary>
        /// Writes one cell and awards either the full volume weight or nothing, since volume has no
        /// partial credit.
        /// </summary>
        private static double GradeVolume(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores fRubric, ExportResultsFileManager export)
        {
            double possiblePoints = 0;
            if (Convert.ToBoolean(ru.DoCompareVolume))
            {
                // VolumeErrorAllowed is a percentage. For example, a volume of 1000 with 2 allowed
                // gives a tolerance of 20, so a student volume of 985 passes and 1021 fails; an
                // allowance of 0 passes an exact match.
                var volPercentErrorAccepted = Convert.ToDouble(ru.VolumeErrorAllowed) / 100d;
                // This is the full weight, not a fraction, so a match earns exactly these points.
                var weightOfVolumeGrade = Convert.ToDouble(ru.VolumePercentOfGrade);

                // The tolerance grows with the rubric's expected volume, so larger parts get a
                // larger absolute margin.
                var allowableVolumeError = Convert.ToDouble(ru.Volume) * volPercentErrorAccepted;

                //if the volume difference is close enough award the points allocated to that
                double volumeDiff = Convert.ToDouble(bestMatchFile.Volume - ru.Volume);
                if (Math.Abs(volumeDiff) <= allowableVolumeError)
                {
                    export.WriteCellMoveRight("100");
                    fRubric.volumeScore = 100;
                    possiblePoints = Convert.ToDouble(weightOfVolumeGrade);
                }
                else
                {
                    export.WriteCellMoveRight("0");
                    fRubric.volumeScore = 0;
                }
            }
            else
            {
                export.WriteCellMoveRight("NA");
            }

            return possiblePoints;
        }
    }
}
