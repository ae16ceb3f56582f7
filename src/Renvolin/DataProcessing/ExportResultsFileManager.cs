/*
 * Writes grading and extraction results to two outputs at once: a ClosedXML worksheet and a CSV
 * StreamWriter. Every cell goes through WriteCell, which sets the worksheet cell at the shared
 * 1-based row and column cursor and appends the text to a StringBuilder holding the current CSV
 * line. MoveRight advances the column and appends a comma, and MoveDown writes the built line to
 * the stream and starts the next row. Header methods and row methods must emit the same sequence
 * of cells and moves so that data lines up under its column names. Values come from
 * FileAndStudentData and RubricItemJoinFile records and from DBHelper queries, and configuration
 * flags decide which optional columns appear.
 */
using ClosedXML.Excel;
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.Database;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Renvolin.DataProcessing
{
    class ExportResultsFileManager
    {
        /// <summary>
        /// Worksheet that receives the same cells as the CSV line, addressed by excelRow and
        /// excelColumn.
        /// </summary>
        private IXLWorksheet ws;
        /// <summary>
        /// Receives one CSV line per MoveDown; no method here flushes or closes it.
        /// </summary>
        private StreamWriter outputFile;

        /// <summary>
        /// 1-based cursor shared by every write; only MoveRight and MoveDown advance it, except in
        /// the mail-merge header, which sets it directly.
        /// </summary>
        private int excelRow = 1;
        private int excelColumn = 1;

        /// <summary>
        /// Text of the CSV row being built; it reaches outputFile only at the next MoveDown.
        /// </summary>
        StringBuilder b = new StringBuilder();

        /// <summary>
        /// Both outputs come from the caller, and the cursor starts at row 1, column 1 of the given
        /// worksheet.
        /// </summary>
        public ExportResultsFileManager(IXLWorksheet worksheetLocal, StreamWriter outputFile)
        {
            this.ws = worksheetLocal;
            this.outputFile = outputFile;
        }

        /// <summary>
        /// Writes the identity header cells followed by 20 file columns and leaves the cursor after
        /// the last one without ending the row, so callers can append more header cells. The column
        /// order here must match WriteCoreFileInfoToRow.
        /// </summary>
        internal void WriteCoreFileInfoColumnNamesToFile()
        {
            WriteStudentIdentificationColumnNamesToFile();

            WriteCell("FilePath"); MoveRight();
            WriteCell("FileName"); MoveRight();
            WriteCell("Active Configuration"); MoveRight();
            WriteCell("Type"); MoveRight();
            WriteCell("Units"); MoveRight();
            WriteCell("Number Of Features After Origin"); MoveRight();
            WriteCell("Volume"); MoveRight();
            WriteCell("Mass"); MoveRight();
            WriteCell("Density"); MoveRight();
            WriteCell("Surface Area"); MoveRight();
            WriteCell("Center Of Mass X"); MoveRight();
            WriteCell("Center Of Mass Y"); MoveRight();
            WriteCell("Center Of Mass Z"); MoveRight();
            WriteCell("Number of Bodies"); MoveRight();
            WriteCell("Assembly Interference"); MoveRight();
            WriteCell("Number of Drawing Views"); MoveRight();
            WriteCell("Number of Drawing Annotations"); MoveRight();
            WriteCell("Saved By (SW)"); MoveRight();
            WriteCell("Create Date (SW)"); MoveRight();
            WriteCell("Last Save Date (SW)"); MoveRight();

        }

        /// <summary>
        /// Returns the names it wrote so that callers such as the mail-merge header can record
        /// them; the three optional columns appear only when the configuration flag is set, giving
        /// 1 or 4 columns.
        /// </summary>
        internal List<string> WriteStudentIdentificationColumnNamesToFile()
        {
            List<string> netids = new List<string>();
            WriteCell("Username"); MoveRight();
            netids.Add("Username");
            if (Configuration.IncludeStudentEmailFirstLastNameInRubric)
            {
                WriteCell("Email"); MoveRight();
                netids.Add("Email");
                WriteCell("First Name"); MoveRight();
                netids.Add("First Name");
                WriteCell("Last Name"); MoveRight();
                netids.Add("Last Name");
            }
            return netids;
        }

        /// <summary>
        /// Starts with an empty header cell because each feature row starts with a blank cell,
        /// which keeps each name over its value.
        /// </summary>
        internal void WriteFeatureColumnNames()
        {
            WriteCell("");                          MoveRight();
            WriteCell("Name (Feature)");            MoveRight();
            WriteCell("Type (Feature)");            MoveRight();
            WriteCell("CreatedBy (Feature)");       MoveRight();
            WriteCell("DateCreated (Feature)");     MoveRight();
            WriteCell("DateModified (Feature)");    MoveRight();
            WriteCell("Fully Defined Sketch");      MoveRight();
            WriteCell("Number of Sketch Relations (including Smart Dims)"); MoveRight();
        }

        /// <summary>
        /// The leading empty cell matches the blank cell that WriteDrawingViewDataToMultipleRows
        /// puts first on each view row.
        /// </summary>
        internal void WriteDrawingViewColumnNames()
        {
            WriteCell("");                                      MoveRight();
            WriteCell("Name (Drawing View)");                   MoveRight();
            WriteCell("Type (Drawing View)");                   MoveRight();
            WriteCell("Rotation Name (Drawing View)");          MoveRight();
            WriteCell("Annotation Count (Drawing View)");       MoveRight();
            WriteCell("Referenced Document (Drawing View)");    MoveRight();
        }

        // Writes a row to Excel (does not move down)
        internal void WriteCoreFileInfoToRow(FileAndStudentData f)
        {
            // The numeric type is cast to the SOLIDWORKS document type enum, where 1 is part, 2 is
            // assembly and 3 is drawing, matching ConvertSWTypeToString.
            swDocumentTypes_e swType = (swDocumentTypes_e)Convert.ToInt32(f.TypeSW);
            //  Students
            WriteCell(f.ExtractedUsername); MoveRight();

            if (Configuration.IncludeStudentEmailFirstLastNameInRubric)
            {
                WriteCell(f.EmailAddress); MoveRight();
                WriteCell(f.FirstName); MoveRight();
                WriteCell(f.LastName); MoveRight();
            }
            // location data
            WriteCell(f.FilePath); MoveRight();
            WriteCell(f.FileName); MoveRight();
            WriteCell(f.ConfigurationName); MoveRight();
 
            // file data
            WriteCell(ConvertSWTypeToString(Convert.ToInt32(f.TypeSW))); MoveRight();
            WriteCell(ConvertUnitsToString(f.Units)); MoveRight();

            // When data collection failed, the row stops after the units column, and the cursor
            // stays there for WriteErrorMessagesToRow.
            if (Convert.ToBoolean(f.ErrorWhileCollectingData) == false)
            {
                // Only parts get a feature count; other types leave the cell empty but still move
                // right so that later columns stay aligned.
                if (swType == swDocumentTypes_e.swDocPART)
                {
                    WriteCell(f.NumberOfFeaturesAfterOrigin); MoveRight();
                }
                else { MoveRight(); }
               
                // Parts and assemblies fill the nine mass-property columns and mark the two
                // drawing columns "N/A".
                if((swType == swDocumentTypes_e.swDocPART) || (swType == swDocumentTypes_e.swDocASSEMBLY))
                {
                    WriteCell(f.Volume); MoveRight();
                    WriteCell(f.Mass); MoveRight();
                    WriteCell(f.Density); MoveRight();
                    WriteCell(f.SurfaceArea); MoveRight();
                    WriteCell(f.CenterOfMassX); MoveRight();
                    WriteCell(f.CenterOfMassY); MoveRight();
                    WriteCell(f.CenterOfMassZ); MoveRight();
                    WriteCell(ConvertBodyCountToString(f.NumberOfBodies)); MoveRight();
                    WriteCell(ConvertInterferenceToString(f.HasInterference,f)); MoveRight();
                    WriteCell("N/A"); MoveRight();
                    WriteCell("N/A"); MoveRight();
                }
                else // we are a drawing
                {
                    // Drawings skip the nine columns from Volume through Assembly Interference,
                    // leaving them empty, before writing views and annotations.
                    for (int i = 0; i < 9; i++)
                    {
                        MoveRight();
                    }
                    WriteCell(f.NumberOfViews); MoveRight();
                    WriteCell(f.NumberOfAnnotations); MoveRight();
                }
                WriteCell(f.SwSumInfoSavedBy); MoveRight();
                WriteCell(f.SwSumInfoCreationDate); MoveRight();
                WriteCell(f.SwSumInfoSavedDate); MoveRight();
            }
        }

        /// <summary>
        /// Null means the value was not read, -1 is shown as "N/A", and any other count is written
        /// as is.
        /// </summary>
        private string ConvertBodyCountToString(long? numberOfBodies)
        {
            if (numberOfBodies == null) { return "Unknown"; }
            if (numberOfBodies == -1) { return "N/A"; }
            return numberOfBodies.ToString();
        }

        /// <summary>
        /// Maps the stored unit code to text: 1 is cgs, 2 mks, 3 ips, 4 custom and 5 mmgs. Null
        /// gives an empty cell and any other code gives "Unknown".
        /// </summary>
        private string ConvertUnitsToString(long? units)
        {
            if (units == null) { return "";  }

            switch (units)
            {
                case 1:
                    return "cgs";
                case 2:
                    return "mks";
                case 3:
                    return "ips";
                case 4:
                    return "custom";
                case 5:
                    return "mmgs";
            }


            return "Unknown";
        }

        /// <summary>
        /// Interference is reported only for assemblies (TypeSW 2); a part also passes through here
        /// and gets "N/A". For an assembly, null gives "Unknown", 0 gives "No" and any other value
        /// gives "Yes".
        /// </summary>
        private string ConvertInterferenceToString(long? hasInterference,FileAndStudentData f)
        {
            if ((f.TypeSW == 2))
            {
                if (hasInterference == null) { return "Unknown"; }
                if (hasInterference == 0) { return "No"; }
                return "Yes";
            }
            return "N/A";
        }

        /// <summary>
        /// Appends one score cell per rubric item, in list order, after whatever the row already
        /// holds; a file whose data collection failed gets no score cells.
        /// </summary>
        internal void WriteRubricDataToRow(FileAndStudentData f, List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            if (Convert.ToBoolean(f.ErrorWhileCollectingData) == true) { return; }

            if (rubricItemsForAssignment != null && rubricItemsForAssignment.Count > 0)
            {
                foreach (RubricItemJoinFile ru in rubricItemsForAssignment)
                {
                    // Each score is a separate database query for this rubric item and student
                    // file.
                    double rubricScore = DBHelper.GetD1ScoreForStudentFile(ru.IdRubricItem, f.IdStudentFile);
                    // "N3" follows the current culture, so 1234.5 becomes "1,234.500" in an
                    // English culture; WriteCell quotes such values so the comma does not split
                    // the CSV cell.
                    WriteCell(rubricScore.ToString("N3"));
                    MoveRight();

                }
            }
        }

        // Higher level methods
        internal void WriteColumnNamesToFile_ForGradesFile1()
        {
            // The fixed rubric check names follow the core columns on the same header row, and
            // MoveDown ends that row.
            WriteCoreFileInfoColumnNamesToFile();

            // rubric columns
            WriteCell("Compare Against"); MoveRight();
            WriteCell("Volume Check"); MoveRight();
            WriteCell("Material Check"); MoveRight();
            WriteCell("Shape Check and Shape Composite Score "); MoveRight();
            WriteCell("Center of Mass X Check"); MoveRight();
            WriteCell("Center of Mass Y Check"); MoveRight();
            WriteCell("Center of Mass Z Check"); MoveRight();
            WriteCell("Sketches Fully Defined Check"); MoveRight();
            WriteCell("Under Defined Sketches"); MoveRight();
            WriteCell("Assembly Interference Check"); MoveRight();

            WriteCell("File Grade"); MoveRight();



            // finish this row
            MoveDown();

        }

        /// <summary>
        /// Header for the combined grades sheet: identity columns, one score column per rubric
        /// item, the optional late columns, then the total, after which the row ends.
        /// </summary>
        internal void WriteColumnNamesToFile_ForGradesCombined2(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            WriteStudentIdentificationColumnNamesToFile();
            foreach (RubricItemJoinFile ru in rubricItemsForAssignment)
            {
                // Example: an item named "Bracket" worth 40 gives "Bracket score [40% of Grade]".
                WriteCellMoveRight(ru.Name + " score [" + ru.PercentOfTotalGrade + "% of Grade]");
            }
            if (Configuration.CheckIfLate)
            {
                WriteCellMoveRight(("Total Grade before Late Penalty"));
                // "N1" shows one decimal place, so a 10 percent penalty reads "10.0".
                WriteCellMoveRight(("Late Penalty [" + Configuration.LatePenaltyPercentage.ToString("N1") + "% of Grade]"));
            }
            WriteCellMoveRight("Total Grade");

            MoveDown();
        }

        /// <summary>
        /// Builds the mail-merge header and returns the column names in the order they were
        /// written. It assumes the cursor is at column 1 of an empty row, because the column count
        /// is taken from excelColumn. Names go to worksheet row 2 and index numbers to row 1, and
        /// the CSV gets the index line first and the names line second.
        /// </summary>
        internal List<string> WriteColumnNamesToFile_ForMailMergeGrades(List<RubricItemJoinFile> rubricItemsForAssignment)
        {

            List<string> colNames = new List<string>(); // hold column names

            // Names go in row 2 so that row 1 can take the index numbers afterwards.
            excelRow = 2; // set second row
         
            string cell;


            List<string> lstNetIds = WriteStudentIdentificationColumnNamesToFile();
            colNames.AddRange(lstNetIds);

            // Each rubric item adds a file path column, one column per enabled check and a
            // subtotal, so the file path name repeats once per item in colNames.
            foreach (RubricItemJoinFile ru in rubricItemsForAssignment)
            {
                cell = "File Path To Student File";
                WriteCellMoveRight(cell);
                colNames.Add(cell);

                // Each check flag is compared with 1; any other value leaves that column out.
                if (ru.DoCompareVolume == 1)
                {
                    cell = "Volume Grade of " + ru.Name + " score[" + ru.VolumePercentOfGrade + "% of File Grade](Correct value " + ru.Volume + ")";
                    WriteCellMoveRight(cell);
                    colNames.Add(cell);
                }
                if (ru.DoCompareMaterial == 1)
                {
                    cell = "Correct Material Grade of " + ru.Name + " score [" + ru.MaterialPercentOfGrade + "% of File Grade] (Correct density value " + ru.Density + ")";
                    WriteCellMoveRight(cell);
                    colNames.Add(cell);
                }
                if (ru.DoCompareShape == 1)
                {
                    cell = "Shape Grade of " + ru.Name + " score [" + ru.ShapePercentOfGrade + "% of File Grade] (Correct value 100%)";
                    if (ru.UsePartialCredit == 1)
                    {
                        cell += " Partial credit applied";
                    }
                    WriteCellMoveRight(cell);
                    colNames.Add(cell);
                }

                if (ru.DoCompareCenterOfMass == 1)
                {
                    // The center-of-mass share is split evenly over X, Y and Z, so 30 percent
                    // shows as 10 on each of the three columns.
                    cell = "Center of Mass Grade X of " + ru.Name + " score [" + (ru.CenterOfMassPercentOfGrade/3) + "% of File Grade] (Correct value " + ru.CenterOfMassX + ") ";
                    WriteCellMoveRight(cell);
                    colNames.Add(cell);

                    cell = "Center of Mass Grade Y of " + ru.Name + " score [" + (ru.CenterOfMassPercentOfGrade/3) + "% of File Grade] (Correct value " + ru.CenterOfMassY + ") ";
                    WriteCellMoveRight(cell);
                    colNames.Add(cell);

                    cell = "Center of Mass Grade Z of " + ru.Name + " score [" + (ru.CenterOfMassPercentOfGrade/3) + "% of File Grade] (Correct value " + ru.CenterOfMassZ + ") ";
                    WriteCellMoveRight(cell);
                    colNames.Add(cell);
                }

                if (ru.DoCheckForInterference == 1)
                {
                    cell = "Assembly Interference Grade of" + ru.Name + " score [" + ru.CheckForInterferencePercentOfGrade + "% of File Grade] (Correct value 100) ";
                    WriteCellMoveRight(cell);
                    colNames.Add(cell);
                }
                if (ru.CheckFullyDefinedSketches == 1)
                {


                    // When sketch checks are on, two columns are added: the grade, then a column
                    // for the list of problem sketches.
                    cell = "Fully Defined Sketches Grade of" + ru.Name + " score [" + ru.FullyDefinedSketchPercentOfGrade + "% of File Grade] (Correct value 100) ";
                    WriteCellMoveRight(cell);
                    colNames.Add(cell);


                        cell = "List of Problem Sketches for " + ru.Name; // used to communicate issues to the student
                        WriteCellMoveRight(cell);
                        colNames.Add(cell);
                }


                cell = "Subtotal score for " + ru.Name + " [" + ru.PercentOfTotalGrade+ "% of Assignment Grade] ";
                WriteCellMoveRight(cell);
                colNames.Add(cell);
            }
            // Totals
            if (Configuration.CheckIfLate)
            {
                // The due date is shown with the full month name, day, year and 12-hour time with
                // AM or PM.
                cell = $"Total Grade before Late Penalty [Due date {Configuration.AssignmentDueDateForLateCheck.ToString("MMMM d yyyy hh:mm tt")}]" ;
                WriteCellMoveRight(cell);
                colNames.Add(cell);

                cell  = "Late Penalty [" + Configuration.LatePenaltyPercentage.ToString("N1") + "% off Grade] ";
                WriteCellMoveRight(cell);
                colNames.Add(cell);
            }

            cell = "Total Grade";
            WriteCellMoveRight(cell);
            colNames.Add(cell);

            // we need to figure out how many columns there are
            string columnNames = b.ToString();
            // The finished names line is saved just above; clearing the builder lets the index
            // line be built first.
            b.Clear();

            // Every column moved one column right, so 3 columns leave excelColumn at 4, giving
            // 3, whatever commas the names hold.
            int ColumnCount = excelColumn - 1;
         
            // write one data row & one blank, for testing purposes
            excelRow = 1;
            // Back to row 1, column 1, to write the indexes 0 to ColumnCount - 1 above the names.
            excelColumn = 1;
            for (int i = 0; i < ColumnCount; i++)
            {
                WriteCellMoveRight(string.Format("{0}", i));
            }
            // Writes the index line to the CSV and moves the cursor to row 2 without touching the
            // names already in that worksheet row.
            MoveDown();
            // The names line goes back into the builder so the next MoveDown writes it as the
            // second CSV line; worksheet row 2 already holds the names, and the cursor ends at row
            // 3.
            b.Append(columnNames);
             MoveDown();

            return colNames;
        }

        /// <summary>
        /// Writes the error text at the current cursor, which after WriteCoreFileInfoToRow for a
        /// failed file is just past the units column.
        /// </summary>
        internal void WriteErrorMessagesToRow(FileAndStudentData f)
        {
            if (Convert.ToBoolean(f.ErrorWhileCollectingData) == true)
            {
                WriteCell("Error while opening or reading file. "); MoveRight();
            }
        }

        /// <summary>
        /// View rows are written only for drawings (TypeSW 3) and only when feature export is on;
        /// each view gets its own row starting with a blank cell.
        /// </summary>
        internal void WriteDrawingViewDataToMultipleRows(FileAndStudentData f)
        {
            if (f.TypeSW == 3 && Configuration.ExportFeatureData)
            {
                var drawingViews = DBHelper.GetListOfDrawingViewForAFile(f.File_Id);
                foreach (DrawingView ru in drawingViews)
                {
                    WriteCell(" "); MoveRight();
                    // Commas in the view name become spaces.
                    WriteCell(ru.Name.Replace(',', ' ')); MoveRight();
                    WriteCell(ConvertDrawingViewTypeToString(ru.type_view)); MoveRight();
                    WriteCell(ConvertNamedRotationToString(ru.namedRotation,ru)); MoveRight();
                    WriteCell(ru.annotationCount); MoveRight();
                    WriteCell(ru.referencedDoc); MoveRight();
                    MoveDown();
                }
            }
        }

        /// <summary>
        /// Returns an empty cell when no rotation was stored or the view is the drawing sheet
        /// itself (type 1). Otherwise the stored number is cast to gwNamedRotations and passed to
        /// gwDrawingView for its text.
        /// </summary>
        private string ConvertNamedRotationToString(long? namedRotation, DrawingView local_view)
        {
            if (namedRotation == null) { return ""; }
            if (local_view.type_view == 1) { return ""; }

            gwNamedRotations rotation = (gwNamedRotations)namedRotation.Value;
            return gwDrawingView.ConvertNamedRotationToString(rotation);
        }

        /// <summary>
        /// Maps stored view type codes 1 to 10 to display names; null or any other code gives
        /// "Unknown or Error".
        /// </summary>
        private string ConvertDrawingViewTypeToString(long? type_view)
        {
            switch (type_view)
            {
                case 1: return "Drawing Sheet";
                case 10: return "Alternate Position View";
                case 3: return "Detail View";
                case 5: return "Auxiliary View";
                case 9: return "Detached View";
                case 7: return "Named View";
                case 4: return "Projected View";
                case 8: return "Relative View";
                case 2: return "Section View";
                case 6: return "Drawing Standard View";

            }

            return "Unknown or Error";
        }

        /// <summary>
        /// Writes one row per feature returned for the file, only when feature export is on.
        /// </summary>
        internal void WriteFeatureDataToMultipleRows(FileAndStudentData f)
        {
           
            bool hasFoundOrigin = false;

            if (Configuration.ExportFeatureData)
            {
                var features = DBHelper.GetListOfFeaturesforAFile(f.File_Id);
                foreach (Feature thefeature in features)
                {
                    // With the after-origin option, every feature up to and including the one of
                    // type "OriginProfileFeature" is skipped, and if no such feature exists no
                    // rows are written. Example: features A, Origin, B, C write only B and C.
                    if (Configuration.OnlyShowFeaturesAfterOriginInOutputFiles)
                    {
                        if (hasFoundOrigin == false) // Only show features that come AFTER  the origin.Type = "OriginProfileFeature"
                        {
                            if (thefeature.Type == "OriginProfileFeature")
                            {
                                hasFoundOrigin = true; // write the features that follow
                            }

                            continue; // skip features before the origin
                        }
                        // do not write features here, because we want to skip some.
                        // writing features happen at the end of the loop
                    }
                    WriteCell(" "); MoveRight();
                    // Commas in the feature name become spaces.
                    WriteCell(thefeature.Name.Replace(',', ' ')); MoveRight();
                    WriteCell(thefeature.Type); MoveRight();
                    WriteCell(thefeature.CreatedBy); MoveRight();
                    WriteCell(thefeature.DateCreated); MoveRight();
                    WriteCell(thefeature.DateModified); MoveRight();
                    WriteCell(ConvertFullyDefinedValueToText(thefeature.FullDefined)); MoveRight();
                    WriteCell(ConvertSketchRelationCountToString(thefeature.NumSketchRelations,thefeature.Type,f.TypeSW)); MoveRight();
                    MoveDown();
                    
                }
            }
        }

        /// <summary>
        /// Relation counts are shown only for sketches (type "ProfileFeature") in parts (TypeSW 1);
        /// there a null count reads "Not Collected", and every other case gives an empty cell.
        /// </summary>
        private string ConvertSketchRelationCountToString(long? numSketchRelations, string featuretype, long? typeSW)
        {
            if ((typeSW == 1) && (featuretype == "ProfileFeature"))
            {
                if (numSketchRelations == null) { return "Not Collected"; }
                return numSketchRelations.ToString();
            }
            return "";
        }

        /// <summary>
        /// Maps constraint status codes: 0 gives an empty string, 1 to 7 give their status text,
        /// and null or any other code gives "NA".
        /// </summary>
        private static string ConvertFullyDefinedValueToText(long? fullDefined)
        {
            if (fullDefined != null)
            {
                var interType = ((int)fullDefined);

                switch (interType)
                {
                    case 0:
                        return "";
                    case 1:
                        return "Unknown Constraint Status";
                    case 2:
                        return "Under Defined";
                    case 3:
                        return "Fully Defined";
                    case 4:
                        return "Over Constrained";
                    case 5:
                        return "No Solution";
                    case 6:
                        return "Invalid solution";
                    case 7:
                        return "Auto solve turned off";
                }
            }
            return "NA";
        }

        /// <summary>
        /// Writes one row of estimated accuracy values placed under the rubric score columns; with
        /// no rubric items nothing is written. The row is not ended here.
        /// </summary>
        internal void WriteEstimatedErrorRow(List<RubricItemJoinFile> rubricItemsForAssignment)
        {

            if (rubricItemsForAssignment.Count > 0)
            {
                WriteCell("Estimated Error for each comparison ( +- )");

                // Moves past the 24 identity and core file columns (21 without the email and
                // name columns), so the accuracy values start under the first rubric column.
                for (int i = 0; i < (Configuration.IncludeStudentEmailFirstLastNameInRubric ? 24 : 21); i++)
                {
                    MoveRight();
                }

                foreach (RubricItemJoinFile ru in rubricItemsForAssignment)
                {
                    WriteCell(Convert.ToDouble(ru.EstimatedAccuracyD1scores).ToString("N3"));
                    MoveRight();
                }

            }
        }

        /// <summary>
        /// Writes a version line and ends it, then writes a second cell that stays in the builder
        /// until a later MoveDown.
        /// </summary>
        internal void WriteWelraLixEndingInfo()
        {
            WriteCell("Generated by Garterel v" + Configuration.buildNumber);
            MoveDown();
            WriteCell("www.vendor.example");

        }

        /// <summary>
        /// Fills the summary sheet starting at the current cursor: a bold title, a list describing
        /// the sheets, counts from the database, then the closing lines.
        /// </summary>
        internal void GenerateSummarySheet()
        {

            string assignmentName = DBHelper.GetAssignmentName();
            string titlecell = assignmentName + " summary";
            WriteCell(titlecell);
            // Styles the title cell before MoveDown changes the cursor.
            FormatCell_Header1();
            MoveDown();
            WriteCell("This excel document contains multiple sheets:");

            MoveDown();
            WriteCell("*");MoveRight();WriteCell("RawData - Contains basic information that Garterel extracted from each file");
            MoveDown(); MoveDown();

            // The grade sheet entries are listed only when the assignment has rubric items.
            if (DBHelper.GetListOfRubricItemJoinFile().Count() > 0)
            {
                WriteCell("*");MoveRight();WriteCell("File Grades - Contains information about how Garterel graded every file using the rubric items.");
                MoveDown(); MoveDown();
                WriteCell("*"); MoveRight(); WriteCell("Assignment Grades - Contains information about how Garterel combined multiple file grades and late penalties to compute the student's entire grade. ");
                MoveDown(); MoveDown();
                WriteCell("*");MoveRight();WriteCell("Mail Merge - Shows how a student's assignment was calculated. Each row is for a single student.");
                MoveDown(); MoveDown();
            }
            WriteCell("*"); MoveRight();WriteCell("Plagiarism analysis - Contains information about which files were flagged by the selected plagiarism checks.");
            MoveDown(); MoveDown(); MoveDown();
            // Any exception from the count queries is swallowed, so the summary still gets its
            // closing lines.
            try
            {
                int numFiles = DBHelper.GetNumberOfFilesInSelectedAssignment();
                int numFeatures = DBHelper.GetNumberOfFeaturesInSelectedAssignment();
                int numStudents = DBHelper.GetNumberOfStudentsWhoSubmittedSomething();
                int numDrawingViews = DBHelper.GetNumberOfDrawingViewsInSelectedAssignment(); 
                // Counts are listed only when both files and students exist; otherwise a single
                // "no data" line is written.
                if (numFiles > 0 && numStudents > 0)
                {

                    WriteCell(assignmentName + " contains:");  MoveDown();

                    WriteCell(numFiles + " Files"); MoveDown();
                    WriteCell(numFeatures + " Features"); MoveDown();
                    WriteCell(numStudents + " students submitted a file"); MoveDown(); 


                }
                else
                {
                    WriteCell(assignmentName + " has no data.");
                    MoveDown();
                }

            }
            catch
            {
                // we do not care right now.
            }
            MoveDown();


            WriteWelraLixEndingInfo();

        }

        /// <summary>
        /// Writes one header per rubric item, naming the item and its reference file; the cursor
        /// stays on the same row.
        /// </summary>
        internal void WriteRubricColumnNames(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            foreach (RubricItemJoinFile ru in rubricItemsForAssignment)
            {
                string colname = "Compare '" + ru.Name + "' Using File '" + ru.FileName + "'";
                WriteCell(colname);
                MoveRight();
            }
        }

        /// <summary>
        /// Writes a core-info row for each rubric item's reference file, using the same layout as
        /// student rows.
        /// </summary>
        internal void WriteRubricItemDataToRows(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            foreach (RubricItemJoinFile ru in rubricItemsForAssignment)
            {
                try
                {
                    FileAndStudentData f = ConvertRubricItemJoinFile_to_FileAndStudentData(ru);


                    WriteCoreFileInfoToRow(f);
                    MoveDown();
                }
                catch (Exception)
                {
                    // do not write, because that means the rubric item join doesn't have a foreign key yet.
                }

            }
        }

        /// <summary>
        /// Copies a rubric item's reference-file data into the row type used for student files,
        /// with fixed identity text so the row reads as "Compare" with the name "Rubric Item". The
        /// error flag is not set here, so it keeps its default.
        /// </summary>
        internal static FileAndStudentData ConvertRubricItemJoinFile_to_FileAndStudentData(RubricItemJoinFile ru)
        {
            FileAndStudentData f = new FileAndStudentData
            {
                ExtractedUsername = "Compare",
                EmailAddress = "rubric@vendor.example",
                FirstName = "Rubric",
                LastName = "Item",
                TypeSW = ru.TypeSW,
                Units = ru.Units,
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
                SwSumInfoSavedDate = Convert.ToDateTime(ru.SwSumInfoSavedDate),
                ConfigurationName = ru.ConfigurationName,
                ConstraintStatus = ru.ConstraintStatus,
                HasInterference = ru.HasInterference,
                NumberOfBodies = ru.NumberOfBodies,
                NumberOfFeaturesAfterOrigin = ru.NumberOfFeaturesAfterOrigin,
            };
            return f;
        }

        /// <summary>
        /// 1 gives "Part", 2 gives "Assembly" and 3 gives "Drawing"; any other value gives an empty
        /// string.
        /// </summary>
        internal static string ConvertSWTypeToString(int type)
        {
            string output = "";
            if (type == 1) { output = "Part"; }
            if (type == 2) { output = "Assembly"; }
            if (type == 3) { output = "Drawing"; }

            return output;
        }

        /// <summary>
        /// Writes one student's identity cells in the same order as
        /// WriteStudentIdentificationColumnNamesToFile, so they sit under those headers.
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
        /// A null type converts to 0 and so gives an empty string.
        /// </summary>
        internal static string ConvertSWTypeToString(long? typeSW)
        {
            return ConvertSWTypeToString(Convert.ToInt32(typeSW));
        }

        internal void MoveRight()
        {

            // The column counter and the comma count in the CSV line move together, so each cell
            // is one CSV field; rows that move right after their last cell end with a trailing
            // comma.
            excelColumn++;
            b.Append(",");
        }

        internal void MoveDown()
        {
            // Flushes the built line, then resets to column 1 of the next row.
            outputFile.WriteLine(b.ToString());
            b.Clear();

            excelColumn = 1;
            excelRow++;
        }
        // write to excel and to local string builder
        private void WriteCell(string v)
        {
            // A value holding a comma, quote or line break is quoted for the CSV line, with its
            // quotes doubled, so it stays one CSV cell.
            b.Append(v != null && v.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v);
            // The worksheet gets the raw text, unquoted.
            ws.Cell(excelRow, excelColumn).Value = v;
        }

        private void WriteCell(Double? v)
        {
            string doubleAsString = Convert.ToDouble(v).ToString();
            WriteCell(doubleAsString);
        }

        /// <summary>
        /// Convert.ToDateTime turns null into DateTime.MinValue, so a missing date is written as
        /// that value's text.
        /// </summary>
        private void WriteCell(DateTime? date)
        {
            string dateAsString = Convert.ToDateTime(date).ToString();
            WriteCell(dateAsString);
        }

        /// <summary>
        /// Used wherever a cell is always followed by a move right.
        /// </summary>
        internal void WriteCellMoveRight(string name)
        {
            WriteCell(name);
            MoveRight();
        }

        /// <summary>
        /// Example: a sketch named "Sketch2" with status 2 gives " [Sketch2 is Under Defined]".
        /// </summary>
        internal string GenerateNotFullyDefinedSketchMessage(Feature item)
        {
           return  " [" + item.Name + " is " + ConvertFullyDefinedValueToText(item.FullDefined) + "]";
        }

        /// <summary>
        /// Formats the cell under the cursor, so it must run before the cursor moves.
        /// </summary>
        private void FormatCell_Header1()
        {
            ws.Cell(excelRow, excelColumn).Style.Font.Bold = true;
            ws.Cell(excelRow, excelColumn).Style.Font.FontSize = 20;
        }
    }
}
