/*
 * Writes grading and export results as one grid in two forms at once: cell by cell into a
 * ClosedXML worksheet, and as comma-separated lines sent to a StreamWriter. A shared cursor
 * (excelRow, excelColumn) and a StringBuilder holding the current line carry the state. Each
 * WriteCell puts a value in the worksheet at the cursor and appends it to the line. MoveRight adds
 * the comma and moves to the next column, and MoveDown flushes the line to the writer and starts
 * the next row. Callers write a header row first and then data rows; which columns appear depends
 * on Configuration flags, and scores and features are read through DbHelperEF.
 */
using ClosedXML.Excel;
using SolidWorks.Interop.swconst;
using SolidWorksBatchGUI.SqliteEF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SolidWorksBatchGUI.Grading
{
    internal class ExportResultsFileManager
    {
        // Excel file manager
        private IXLWorksheet ws;
        /// <summary>
        /// Gets one line per MoveDown. The class never flushes or disposes it, so the caller keeps
        /// ownership and must close it.
        /// </summary>
        private readonly StreamWriter outputFile;
        /// <summary>
        /// Starts at 1 because ClosedXML rows and columns are 1-based. The mail-merge header method
        /// resets it on purpose to place two header rows.
        /// </summary>
        private int excelRow = 1;
        private int excelColumn = 1;
        /// <summary>
        /// Text of the row being built. It always ends with a comma after any WriteCellMoveRight,
        /// and MoveDown empties it.
        /// </summary>
        private readonly System.Text.StringBuilder b = new System.Text.StringBuilder();

        /// <summary>
        /// Integer codes stored in Feature.FullDefined, cast to long so the switch in
        /// ConvertFullyDefinedValueToText can compare them with the nullable long directly.
        /// </summary>
        private enum FullyDefinedStatus : long
        {
            NotFullyDefined = 0,
            UnknownDefinitionStatus = 1,
            UnderDefined = 2,
            FullyDefined = 3,
            OverDefined = 4,
            NoSolution = 5,
            InvalidSolution = 6,
            AutoSolveOff = 7
        }

        /// <summary>
        /// Keeps references only and writes nothing; the cursor starts at row 1, column 1.
        /// </summary>
        public ExportResultsFileManager(IXLWorksheet worksheetLocal, StreamWriter outputFile)
        {
            this.ws = worksheetLocal;
            this.outputFile = outputFile;
        }

        /// <summary>
        /// Writes the identification headers and then 13 file-property headers on the current row
        /// without ending it, so callers can append more headers to the same row. The order must
        /// match WriteCoreFileInfoToRow cell for cell.
        /// </summary>
        internal void WriteCoreFileInfoColumnNamesToFile()
        {
            //  IF ****** change core file info ****** CHANGE HERE*****************

            WriteStudentIdentificationColumnNamesToFile();

            WriteCell("FilePath"); MoveRight();
            WriteCell("FileName"); MoveRight();
            WriteCell("Type"); MoveRight();
            WriteCell("Volume"); MoveRight();
            WriteCell("Mass"); MoveRight();
            WriteCell("Density"); MoveRight();
            WriteCell("Surface Area"); MoveRight();
            WriteCell("Center Of Mass X"); MoveRight();
            WriteCell("Center Of Mass Y"); MoveRight();
            WriteCell("Center Of Mass Z"); MoveRight();
            WriteCell("Saved By (SW)"); MoveRight();
            WriteCell("Create Date (SW)"); MoveRight();
            WriteCell("Last Save Date (SW)"); MoveRight();
        }

        /// <summary>
        /// Writes one column (Username), or four when IncludeStudentEmailFirstLastNameInRubric is
        /// set. StudentIDInfoToFile_using_StudentAndFileGradessAndFiles and WriteCoreFileInfoToRow
        /// follow the same rule, so headers and data stay aligned.
        /// </summary>
        internal void WriteStudentIdentificationColumnNamesToFile()
        {
            WriteCell("Username"); MoveRight();
            if (Configuration.IncludeStudentEmailFirstLastNameInRubric)
            {
                WriteCell("Email"); MoveRight();
                WriteCell("First Name"); MoveRight();
                WriteCell("Last Name"); MoveRight();
            }
        }

        /// <summary>
        /// Begins with a blank cell so the feature headers sit one column to the right.
        /// WriteFeatureDataToMultipleRows writes the same blank first cell on each feature row.
        /// </summary>
        internal void WriteFeatureColumnNames()
        {
            // IF ****** change core file info ****** CHANGE HERE*****************
            WriteCell(" "); MoveRight();
            WriteCell("Name (Feature)"); MoveRight();
            WriteCell("Type (Feature)"); MoveRight();
            WriteCell("CreatedBy (Feature)"); MoveRight();
            WriteCell("DateCreated (Feature)"); MoveRight();
            WriteCell("DateModified (Feature)"); MoveRight();

            WriteCell("Fully Defined Sketch "); MoveRight();
        }

        /// <summary>
        /// Writes one file's values in the same order as WriteCoreFileInfoColumnNamesToFile, but
        /// does not call MoveDown, so callers can add rubric scores or error text to the same row.
        /// </summary>
        internal void WriteCoreFileInfoToRow(FileAndStudentData f)
        {
            int typeSw = Convert.ToInt32(f.TypeSW);
            swDocumentTypes_e sw = (swDocumentTypes_e)Convert.ToInt32(f.TypeSW);

            // IF ****** change core file info ****** CHANGE HERE*****************
            WriteCell(f.ExtractedUsername); MoveRight();
            if (Configuration.IncludeStudentEmailFirstLastNameInRubric)
            {
                WriteCell(f.EmailAddress); MoveRight();
                WriteCell(f.FirstName); MoveRight();
                WriteCell(f.LastName); MoveRight();
            }
            WriteCell(f.FilePath); MoveRight();
            WriteCell(f.FileName); MoveRight();
            WriteCell(ConvertSWTypeToString(typeSw)); MoveRight();
            // exclude error files
            if (Convert.ToBoolean(f.ErrorWhileCollectingData) == false)
            {
                if (sw == swDocumentTypes_e.swDocPART || sw == swDocumentTypes_e.swDocASSEMBLY)
                {
                    WriteCell(f.Volume); MoveRight();
                    WriteCell(f.Mass); MoveRight();
                    WriteCell(f.Density); MoveRight();
                    WriteCell(f.SurfaceArea); MoveRight();
                    WriteCell(f.CenterOfMassX); MoveRight();
                    WriteCell(f.CenterOfMassY); MoveRight();
                    WriteCell(f.CenterOfMassZ); MoveRight();
                }
                else
                {
                    // Files other than parts and assemblies have no mass properties, so seven
                    // empty cells keep the Saved By and date columns under their headers.
                    for (int i = 0; i < 7; i++)
                    {
                        MoveRight();
                    }
                }
                WriteCell(f.SwSumInfoSavedBy); MoveRight();
                WriteCell(f.SwSumInfoCreationDate); MoveRight();
                WriteCell(f.SwSumInfoSavedDate); MoveRight();
            }
        }

        /// <summary>
        /// Writes one score cell per rubric item, in list order, so the order must match the rubric
        /// header columns. Each score is read from the database and formatted with three decimals,
        /// e.g. 0.5 becomes "0.500". Nothing is written for error files or an empty or null list.
        /// </summary>
        internal void WriteRubricDataToRow(FileAndStudentData f, List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            if (Convert.ToBoolean(f.ErrorWhileCollectingData) == false && rubricItemsForAssignment != null && rubricItemsForAssignment.Count > 0)
            {
                foreach (RubricItemJoinFile item in rubricItemsForAssignment)
                {
                    double score = DbHelperEF.GetD1ScoreForStudentFile(item.IdRubricItem, f.IdStudentFile);

                    WriteCell(score.ToString("N3")); MoveRight();
                }
            }

        }
        /// <summary>
        /// Ends with MoveDown, so this header row is complete when it returns.
        /// </summary>
        internal void WriteColumnNamesToFile_ForGradesFile1()
        {
            // write File Properties Columns
            WriteCoreFileInfoColumnNamesToFile();

            // Write comparison columns result columns
            WriteCell("Compare Against"); MoveRight();
            WriteCell("Volume Check"); MoveRight();
            WriteCell("Material Check"); MoveRight();
            WriteCell("Shape Check and Shape Composite Score "); MoveRight();
            WriteCell("Center of Mass X Check"); MoveRight();
            WriteCell("Center of Mass Y Check"); MoveRight();
            WriteCell("Center of Mass Z Check"); MoveRight();
            WriteCell("Sketches Fully Defined Chec"); MoveRight();
            WriteCell("Under Defined Sketches"); MoveRight();
            WriteCell("File Grade"); MoveRight();

            // Move down to next row
            MoveDown();
        }
        /// <summary>
        /// Writes one column per rubric item with its weight, e.g. an item named Bracket worth 40
        /// gives "Bracket score [40% of Grade]". The pre-penalty and penalty columns appear only
        /// when CheckIfLate is set, and the row always ends with Total Grade.
        /// </summary>
        internal void WriteColumnNamesToFile_ForGradesCombined2(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            // grades 2
            WriteStudentIdentificationColumnNamesToFile();

            // Names of each Rubric Item 
            foreach (RubricItemJoinFile item in rubricItemsForAssignment)
            {
                WriteCellMoveRight(item.Name + " score [" + item.PercentOfTotalGrade + "% of Grade]");
            }
            // write Add up columns [Total, % of 100]
            if (Configuration.CheckIfLate)
            {
                WriteCellMoveRight("Total Grade before Late Penalty");
                WriteCellMoveRight("Late Penalty [" + Configuration.LatePenaltyPercentage.ToString("N1") + "% of Grade]");
            }
            WriteCellMoveRight("Total Grade");

            // Move down to next row
            MoveDown();
        }

        /// <summary>
        /// Builds two header rows: column names, and above them a row of 0-based column indexes.
        /// The names are written first into worksheet row 2, and their line text is held back so
        /// the index line can be written to the file first.
        /// </summary>
        internal void WriteColumnNamesToFile_ForMailMergeGrades(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            excelRow = 2;

            // student info
            WriteStudentIdentificationColumnNamesToFile();

            string outsideWriteCell;
            // file path to student file
            // Names of each Rubric Item 
            foreach (RubricItemJoinFile item in rubricItemsForAssignment)
            {
                // Repeated once per rubric item, so every item block starts with its own student
                // file path column.
                WriteCellMoveRight("File Path To Student File");

                // Volume
                if (item.DoCompareVolume == 1)
                {
                    outsideWriteCell = " Volume Grade of " + item.Name + " score[" + item.VolumePercentOfGrade + " % of File Grade](Correct value " + item.Volume + ")";
                    WriteCellMoveRight(outsideWriteCell);
                }
                // Material
                if (item.DoCompareMaterial == 1)
                {
                    outsideWriteCell = "Correct Material Grade of " + item.Name + " score [" + item.MaterialPercentOfGrade + "% of File Grade] (Correct density value " + item.Density + ")";
                    WriteCellMoveRight(outsideWriteCell);
                }
                // Shape 
                if (item.DoCompareShape == 1)
                {
                    outsideWriteCell = "Shape Grade of " + item.Name + " score [" + item.ShapePercentOfGrade + "% of File Grade] (Correct value 100%)";
                    if (item.UsePartialCredit == 1)
                    {
                        outsideWriteCell += " Partial credit applied";
                    }
                    WriteCellMoveRight(outsideWriteCell);
                }
                // Center Of Mass XYZ 
                if (item.DoCompareCenterOfMass == 1)
                {
                    // The center-of-mass weight is split over three columns, X, Y and Z, each
                    // labelled with one third of it.
                    outsideWriteCell = "Center of Mass Grade X of " + item.Name + " score [" + item.CenterOfMassPercentOfGrade / 3 + "% of File Grade] (Correct value " + item.CenterOfMassX + ") ";
                    WriteCellMoveRight(outsideWriteCell);

                    outsideWriteCell = "Center of Mass Grade Y of " + item.Name + " score [" + item.CenterOfMassPercentOfGrade / 3 + "% of File Grade] (Correct value " + item.CenterOfMassY + ") ";
                    WriteCellMoveRight(outsideWriteCell);

                    outsideWriteCell = "Center of Mass Grade Z of " + item.Name + " score [" + item.CenterOfMassPercentOfGrade / 3 + "% of File Grade] (Correct value " + item.CenterOfMassZ + ") ";
                    WriteCellMoveRight(outsideWriteCell);
                }
                if (item.CheckFullyDefinedSketches == 1)
                {
                    // Fully Defined Sketches
                    outsideWriteCell = "Fully Defined Sketches Grade of" + item.Name + " score [" + item.FullyDefinedSketchPercentOfGrade + "% of File Grade] (Correct value 100) ";
                    WriteCellMoveRight(outsideWriteCell);
                    // list of problem sketches per file
                    outsideWriteCell = "List of Problem Sketches for " + item.Name;
                    WriteCellMoveRight(outsideWriteCell);
                }
                // Subtotal value for FILE COMPARE GRADE VALUE and percent
                outsideWriteCell = "Subtotal score for " + item.Name + " [" + item.PercentOfTotalGrade + "% of Assignment Grade] ";
                WriteCellMoveRight(outsideWriteCell);
            }
            // write Add up columns [Total, % of 100]
            if (Configuration.CheckIfLate)
            {
                outsideWriteCell = string.Format("Total Grade before Late Penalty [Due date {0}]", Configuration.AssignmentDueDateForLateCheck.ToString("MMMM d yyyy hh:mm tt"));
                WriteCellMoveRight(outsideWriteCell);
                outsideWriteCell = "Late Penalty [" + Configuration.LatePenaltyPercentage.ToString("N1") + "% off Grade] ";
                WriteCellMoveRight(outsideWriteCell);
            }
            WriteCellMoveRight("Total Grade");


            // Count number of columns here put into new row
            string columnNames = b.ToString();
            b.Clear();

            // The line ends with a trailing comma, so splitting on commas gives one extra empty
            // piece. For example "Username,Total Grade," splits into 3 pieces, which gives 2
            // columns.
            int numberOfColumnsmIgnoreLast = columnNames.Split(',').Length - 1;
            // The cursor goes back to row 1 so the indexes land above the names already written in
            // row 2. The two MoveDown calls that follow leave the cursor at row 3.
            excelRow = 1;
            excelColumn = 1;
            for (int i = 0; i < numberOfColumnsmIgnoreLast; i++)
            {
                WriteCellMoveRight(string.Format("{0}", i));
            }

            // Move down to next row
            MoveDown();

            // restore columnNames
            b.Append(columnNames);

            // Move down to next row
            MoveDown();
        }

        /// <summary>
        /// Writes nothing and does not move for files read without error. Otherwise it writes one
        /// message cell and steps right.
        /// </summary>
        internal void WriteErrorMessagesToRow(FileAndStudentData f)
        {
            // Should we flag file
            if (Convert.ToBoolean(f.ErrorWhileCollectingData) == true)
            {
                WriteCell("Error while opening or reading file. "); 
                MoveRight();
            }
        }

        /// <summary>
        /// Each feature of the file gets its own row, ending with MoveDown, under the headers from
        /// WriteFeatureColumnNames. Nothing is written unless ExportFeatureData is set.
        /// </summary>
        internal void WriteFeatureDataToMultipleRows(FileAndStudentData f)
        {
            if (Configuration.ExportFeatureData == true)
            {
                List<Feature> features = DbHelperEF.GetListOfFeaturesforAFile(f.File_Id);

                foreach (Feature item in features)
                {
                    // IF ****** CHANGE here to add more CORE FILE INFO ****** CHANGE HERE*****************
                    WriteCell(" "); MoveRight();
                    // Commas in feature names are replaced by spaces so a name can't split into
                    // extra fields in the comma-separated line.
                    WriteCell(item.Name.Replace(',', ' ')); MoveRight();
                    WriteCell(item.Type); MoveRight();
                    WriteCell(item.CreatedBy); MoveRight();
                    WriteCell(item.DateCreated); MoveRight();
                    WriteCell(item.DateModified); MoveRight();
                    WriteCell(ConvertFullyDefinedValueToText(item.FullDefined)); MoveRight();
                    // done with single item 
                    MoveDown();
                }
            }
        }

        /// <summary>
        /// Maps a status code to display text. For example 2 gives "Under Defined", and
        /// NotFullyDefined (0) gives an empty string. A null value or a code outside 0 to 7 falls
        /// through to "NA".
        /// </summary>
        private static string ConvertFullyDefinedValueToText(long? fullDefined)
        {
            if (fullDefined != null)
            {
                switch (fullDefined)
                {
                    case (long)FullyDefinedStatus.NotFullyDefined:
                        return "";
                    case (long)FullyDefinedStatus.FullyDefined:
                        return "Fully Defined";
                    case (long)FullyDefinedStatus.AutoSolveOff:
                        return "Auto solve turned off";
                    case (long)FullyDefinedStatus.InvalidSolution:
                        return "Invalid solution";
                    case (long)FullyDefinedStatus.NoSolution:
                        return "No Solution";
                    case (long)FullyDefinedStatus.OverDefined:
                        return "Over Constrained";
                    case (long)FullyDefinedStatus.UnderDefined:
                        return "Under Defined";
                    case (long)FullyDefinedStatus.UnknownDefinitionStatus:
                        return "Unknown Constraint Status";

                }
            }

            return "NA";
        }

        /// <summary>
        /// Writes nothing for an empty list. The label sits in column 1, and after the moves the
        /// first accuracy value lands in column 15 (or 18). That is right after the Username column
        /// and the 13 file columns, plus the three email and name columns when they are included.
        /// </summary>
        internal void WriteEstimatedErrorRow(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            if (rubricItemsForAssignment.Count > 0)
            {
                WriteCell("Estimated Error for each comparison ( +- )");

                // 14 empty cells (17 with the email and name columns) skip the fixed columns that
                // come before the rubric columns, so each accuracy value lines up under its rubric
                // item column. If the column layout changes, this count must change with it.
                for (int i = 0; i < (Configuration.IncludeStudentEmailFirstLastNameInRubric ? 17 : 14); i++)
                {
                    MoveRight();
                }

                foreach (RubricItemJoinFile item in rubricItemsForAssignment)
                {
                    WriteCell(Convert.ToDouble(item.EstimatedAccuracyD1scores).ToString("N3"));
                    MoveRight();
                }
            }
        }

        /// <summary>
        /// Writes a two-line footer: the build number line is flushed, and the second line stays in
        /// the builder until the next MoveDown.
        /// </summary>
        internal void WriteWelraLixEndingInfo()
        {
            WriteCell("Generated by Garterel v" + Configuration.buildNumber);
            MoveDown();
            WriteCell("www.maker.example");
        }

        /// <summary>
        /// One header cell per rubric item, naming the item and its target file; the row is not
        /// ended here.
        /// </summary>
        internal void WriteRubricColumnNames(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            // Header columns that outlines the comparisons before  
            foreach (RubricItemJoinFile item in rubricItemsForAssignment)
            {
                string outsiteWriteCell = "Compare '" + item.Name + "' Using File '" + item.FileName + "' ";
                WriteCell(outsiteWriteCell);
                MoveRight();
            }
        }

        /// <summary>
        /// Writes each rubric item's target file as a full row, using the same column layout as
        /// student files. If an item throws, the error message goes to the console and the loop
        /// goes on to the next item.
        /// </summary>
        internal void WriteRubricItemDataToRows(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            foreach (RubricItemJoinFile item in rubricItemsForAssignment)
            {
                try
                {
                    FileAndStudentData f = ConvertRubricItemJoinFile_to_FileAndStudentData(item);
                    WriteCoreFileInfoToRow(f);
                    MoveDown();
                }
                catch (Exception e)
                {
                    Console.WriteLine("error writing target properties to .csv file");
                    Console.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        /// Fills the identification fields with fixed placeholder values so target rows line up
        /// with student rows under the same headers. Only properties are copied; no grade or error
        /// data is set.
        /// </summary>
        internal static FileAndStudentData ConvertRubricItemJoinFile_to_FileAndStudentData(RubricItemJoinFile ru)
        {
            FileAndStudentData f = new FileAndStudentData()
            {
                ExtractedUsername = "Compare",
                EmailAddress = "rubric@maker.example",
                FirstName = "Rubric",
                LastName = "Item",
                TypeSW = ru.TypeSW,
                FilePath = ru.FilePath,
                FileName = ru.FileName,
                Mass = ru.Mass,
                Volume = ru.Volume,
                Density = ru.Density,
                SurfaceArea = ru.SurfaceArea,
                CenterOfMassX = ru.CenterOfMassX,
                CenterOfMassY = ru.CenterOfMassY,
                CenterOfMassZ = ru.CenterOfMassZ,
                SwSumInfoSavedBy = ru.SwSumInfoSavedBy,
                SwSumInfoCreationDate = Convert.ToDateTime(ru.SwSumInfoCreationDate),
                SwSumInfoSavedDate = Convert.ToDateTime(ru.SwSumInfoSavedDate)
            };
            return f;
        }

        /// <summary>
        /// Maps the document type code to text; 0 and any code other than 1, 2 or 3 give an empty
        /// string.
        /// </summary>
        internal static string ConvertSWTypeToString(int type)
        {
            string output = "";

            // 0 = swDocNONE
            // 1 = swDocPART
            // 2 = swDocASSEMBLY
            // 3 = swDocDRAWING

            if (type == 1)
            {
                output = "Part";
            }
            else if (type == 2)
            {
                output = "Assembly";
            }
            else if (type == 3)
            {
                output = "Drawing";
            }



            return output;
        }

        /// <summary>
        /// Writes the student's identification cells in the same order and count as
        /// WriteStudentIdentificationColumnNamesToFile, leaving the cursor after them.
        /// </summary>
        internal void StudentIDInfoToFile_using_StudentAndFileGradessAndFiles(StudentAndFileGrades sAndFiles)
        {
            WriteCellMoveRight(sAndFiles.username);
            if (Configuration.IncludeStudentEmailFirstLastNameInRubric)
            {
                WriteCell(sAndFiles.email); MoveRight();
                WriteCell(sAndFiles.firstname); MoveRight();
                WriteCell(sAndFiles.lastname); MoveRight();
            }
        }

        /// <summary>
        /// Convert.ToInt32 turns null into 0, so a missing type gives an empty string.
        /// </summary>
        internal static string ConvertSWTypeToString(long? typeSW)
        {
            return ConvertSWTypeToString(Convert.ToInt32(typeSW));
        }

        /// <summary>
        /// Every cell is followed by a comma, so each finished line ends with a trailing comma.
        /// </summary>
        internal void MoveRight()
        {
            excelColumn++;
            b.Append(",");
        }

        /// <summary>
        /// The builder is cleared and the column reset after the line is written, so cells written
        /// next start a new row in both outputs.
        /// </summary>
        internal void MoveDown()
        {
            outputFile.WriteLine(b.ToString());
            b.Clear();
            excelColumn = 1;
            excelRow++;
        }

        /// <summary>
        /// Writes the same text to both outputs at the current cursor. The cursor does not move, so
        /// calls are paired with MoveRight.
        /// </summary>
        private void WriteCell(string v)
        {
            b.Append(v);
            ws.Cell(excelRow, excelColumn).Value = v;
        }

        private void WriteCell(double? v)
        {
            string s = Convert.ToDouble(v).ToString();
            WriteCell(s);
        }

        private void WriteCell(DateTime? date)
        {
            // A null date becomes DateTime.MinValue through Convert.ToDateTime and is written in
            // that form.
            string s = Convert.ToDateTime(date).ToString();
            WriteCell(s);
        }

        internal void WriteCellMoveRight(string name)
        {
            WriteCell(name);
            MoveRight();
        }

        /// <summary>
        /// For example, a feature named Sketch1 with code 2 gives " [Sketch1 is Under Defined]".
        /// With code 0 the status text is empty.
        /// </summary>
        internal string GenerateNotFullyDefinedSketchMessage(Feature item)
        {
            return " [" + item.Name + " is " + ConvertFullyDefinedValueToText(item.FullDefined) + "]"
                ;
        }
    }

    /// <summary>
    /// Holds integer and double score fields and has no logic; ExportResultsFileManager neither
    /// creates nor reads it.
    /// </summary>
    public class RubricItemData
    {
        // Contains data that should stay the same between each comparison
        internal int RubricItemID;
        internal int KolSmirnTestScore;

        internal int RawD1score;
        internal int ScaledRawScore;
        internal double NormalizedD1Score;
        internal double ScaledNormalizedScore;
        internal double ScalingFactor;
    }

}
