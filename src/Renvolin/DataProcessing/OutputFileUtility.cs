/*
 * Writes grading and extraction reports to a ClosedXML worksheet and a CSV file at the same time,
 * using a shared cursor (excelRow, excelColumn) and a CSV line buffer. Header methods and row
 * methods must emit cells in the same column order, so each pair of them depends on a shared
 * column layout. Callers write cells, call MoveDown to end each row, and finally call Dispose,
 * which flushes any pending line and closes the CSV file. Rubric scores, features, drawing views
 * and summary counts are read from DBHelper as rows are written.
 */
using ClosedXML.Excel;
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.Database;
using Renvolin.DataProcessing.RubricItems;
using Renvolin.Utilities;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Renvolin.DataProcessing
{
    /// <summary>
    /// Writes the same cells twice: each value goes into the ClosedXML worksheet at (excelRow,
    /// excelColumn) and is appended to a CSV line buffer. The buffered line reaches the CSV file
    /// on MoveDown, and a row still pending at Dispose is written then.
    /// </summary>
    class OutputFileUtility : IDisposable
    {
        /// <summary>
        /// The worksheet receives every cell. Dispose closes only the CSV writer and leaves the
        /// worksheet alone.
        /// </summary>
        IXLWorksheet ws;
        /// <summary>
        /// Created by the constructor and closed in Dispose; it receives lines only from MoveDown
        /// and Dispose.
        /// </summary>
        StreamWriter outputFile;
        /// <summary>
        /// These are 1-based to match ClosedXML cell addressing. The row advances only in MoveDown,
        /// except where the mail-merge header method resets it.
        /// </summary>
        private int excelRow = 1;
        private int excelColumn = 1;

        /// <summary>
        /// Holds the CSV text of the current row. Every MoveRight appends a comma, so a row written
        /// entirely with WriteCellMoveRight ends with a trailing comma.
        /// </summary>
        StringBuilder b = new StringBuilder();
        /// <summary>
        /// The order must match the first four cells written by WriteCoreFileInfoToRow and
        /// StudentIDInfoToFile_using_StudentAndFileGradessAndFiles.
        /// </summary>
        internal static string[] columns_start = new[] { "Username", "Email", "First Name", "Last Name" };
        /// <summary>
        /// These 21 names line up one-to-one with the 21 cells WriteCoreFileInfoToRow writes after
        /// the four student cells. Part, assembly and drawing rows all fill the same span, so the
        /// last four date and time columns stay aligned.
        /// </summary>
        internal static string[] core_file_columns = new[] {
            "FilePath",
            "FileName",
            "Active Configuration",
            "Type",
            "Units",
            "Number Of Features After Origin",
            "Volume",
            "Mass",
            "Density",
            "Surface Area",
            "Center Of Mass X",
            "Center Of Mass Y",
            "Center Of Mass Z",
            "Number of Bodies",
            "Assembly Interference",
            "Number of Drawing Views",
            "Number of Drawing Annotations",
            "Saved By (SW)",
            "Create Date (SW)",
            "Last Save Date (SW)" ,
            "Edit Time (in Minutes)"};

        /// <summary>
        /// StreamWriter creates or overwrites the file. Nothing reaches the file until the first
        /// MoveDown or Dispose.
        /// </summary>
        public OutputFileUtility(IXLWorksheet worksheetLocal, string filename)
        {
            ws = worksheetLocal;
            outputFile = new StreamWriter(filename);
        }


        /// <summary>
        /// Writes 4 + 21 = 25 header cells on the current row without ending it, so the caller must
        /// call MoveDown afterwards.
        /// </summary>
        internal void WriteCoreFileInfoColumnNamesToFile()
        {
            WriteStudentIdentificationColumnNamesToFile();

            //add core file info 
            foreach (var item in core_file_columns)
            {
                WriteCellMoveRight(item);
            }
        }

        /// <summary>
        /// Returns a new list built from columns_start, so callers can extend it without changing
        /// the static array.
        /// </summary>
        internal List<string> WriteStudentIdentificationColumnNamesToFile()
        {
            //add core student info 
            foreach (var item in columns_start)
            {
                WriteCellMoveRight(item);
            }

            return columns_start.ToList();
        }

        /// <summary>
        /// The leading empty name leaves column 1 blank, matching the blank first cell of each row
        /// from WriteFeatureDataToMultipleRows. Columns 2 to 8 then follow that method's cell
        /// order.
        /// </summary>
        internal void WriteFeatureColumnNames()
        {
            var localList = new List<string>
                {
                    "",
                    "Name (Feature)",
                    "Type (Feature)",
                    "CreatedBy (Feature)",
                    "DateCreated (Feature)",
                    "DateModified (Feature)",
                    "Fully Defined Sketch",
                    "Number of Sketch Relations (including Smart Dims)"
                };

            foreach (var item in localList)
                WriteCellMoveRight(item);
        }

        /// <summary>
        /// Same blank-first layout as WriteDrawingViewDataToMultipleRows, which writes a blank cell
        /// followed by five view values.
        /// </summary>
        internal void WriteDrawingViewColumnNames()
        {
            var localList = new List<string>
            {
                "",
                "Name (Drawing View)",
                "Type (Drawing View)",
                "Rotation Name (Drawing View)",
                "Referenced Document (Drawing View)",
                "Annotation Count (Drawing View)",
            };

            foreach (var item in localList)
                WriteCellMoveRight(item);
        }

        /// <summary>
        /// When the error flag is set, only the first nine cells (four student cells plus path,
        /// name, configuration, type and units) are written, and the cursor is left at column 10.
        /// </summary>
        internal void WriteCoreFileInfoToRow(FileAndStudentData f)
        {
            // Convert.ToInt32 turns a null type into 0, which ConvertSWTypeToString renders as an
            // empty string.
            var typeSW = Convert.ToInt32(f.TypeSW);

            var enumVersion = (swDocumentTypes_e)Convert.ToInt32(f.TypeSW);

            WriteCellMoveRight(f.ExtractedUsername);
            WriteCellMoveRight(f.EmailAddress);
            WriteCellMoveRight(f.FirstName);
            WriteCellMoveRight(f.LastName);
            WriteCellMoveRight(f.FilePath);
            WriteCellMoveRight(f.FileName);
            WriteCellMoveRight(f.ConfigurationName);
            WriteCellMoveRight(ConvertSWTypeToString(typeSW));
            WriteCellMoveRight(ConvertUnitsToString(f.Units));


            // Convert.ToBoolean treats a null flag as false, so such rows get the full data.
            if (!Convert.ToBoolean(f.ErrorWhileCollectingData))
            {

                // Feature count is shown for parts only; assemblies and drawings get a blank cell
                // so the columns stay aligned.
                if (enumVersion == swDocumentTypes_e.swDocPART)
                    WriteCellMoveRight(f.NumberOfFeaturesAfterOrigin);
                else
                    WriteCellMoveRight("");

                // Both branches fill exactly 11 cells. Parts and assemblies write 7 values, body
                // count, interference and two N/A; drawings skip 9 cells and then write 2.
                if (enumVersion == swDocumentTypes_e.swDocPART || enumVersion == swDocumentTypes_e.swDocASSEMBLY)
                {
                    //part or assembly
                    WriteCellMoveRight(f.Volume);
                    WriteCellMoveRight(f.Mass);
                    WriteCellMoveRight(f.Density);
                    WriteCellMoveRight(f.SurfaceArea);

                    WriteCellMoveRight(f.CenterOfMassX);
                    WriteCellMoveRight(f.CenterOfMassY);
                    WriteCellMoveRight(f.CenterOfMassZ);

                    WriteCellMoveRight(ConvertBodyCountToString(f.NumberOfBodies));
                    WriteCellMoveRight(ConvertInterferenceToString(f));
                    // These two N/A cells occupy the drawing view and drawing annotation columns.
                    WriteCellMoveRight("N/A");
                    WriteCellMoveRight("N/A");
                }
                else
                {
                    //drawing
                    //need to add 9 empty spots since drawings don't end up with all that data
                    for (int i = 0; i < 9; i++)
                        MoveRight();

                    WriteCellMoveRight(f.NumberOfViews);
                    WriteCellMoveRight(f.NumberOfAnnotations);
                }

                WriteCellMoveRight(f.SwSumInfoSavedBy);
                WriteCellMoveRight(f.SwSumInfoCreationDate);
                WriteCellMoveRight(f.SwSumInfoSavedDate);
                // TotalMinutes can be fractional; for example, 90 seconds gives "1.5".
                WriteCellMoveRight(f.EditingTime.TotalMinutes.ToString());


            }//end if(!file.ErrorWhie.....)
        }

        /// <summary>
        /// -1 is treated as a not-applicable marker. For example, null gives "Unknown", -1 gives
        /// "N/A", and 3 gives "3".
        /// </summary>
        private string ConvertBodyCountToString(long? numberOfBodies)
        {
            if (numberOfBodies == null)
                return "Unknown";

            if (numberOfBodies == -1)
                return "N/A";

            return numberOfBodies.ToString();
        }

        /// <summary>
        /// Converts the swUnitSystem_e value into text.
        /// </summary>
        /// <param name="units">if null, returns ""</param>
        /// <returns></returns>
        internal static string ConvertUnitsToString(long? units)
        {
            if (units == null)
                return "";

            if (units != null)
            {
                switch (units)
                {
                    case 1L:
                        return "CGS";
                    case 2L:
                        return "MKS";
                    case 3L:
                        return "IPS";
                    case 4L:
                        return "Custom";
                    case 5L:
                        return "MMGS";
                    default:
                        break;
                }
            }

            return "Unknown";
        }

        /// <summary>
        /// TypeSW 2 is an assembly, matching ConvertSWTypeToString. Inside that case, null gives
        /// "Unknown", 0 gives "No", and any other value gives "Yes".
        /// </summary>
        private string ConvertInterferenceToString(FileAndStudentData f)
        {
            //only report if it's an assembly
            if (f.TypeSW == 2)
            {
                if (f.HasInterference == null)
                    return "Unknown";

                if (f.HasInterference == 0)
                    return "No";

                return "Yes";
            }
            else
                return "N/A";
        }

        /// <summary>
        /// Writes one cell per rubric item, in list order, so the order must match the header from
        /// WriteRubricColumnNames. A file with the error flag set writes nothing and the cursor
        /// does not move.
        /// </summary>
        internal void WriteRubricDataToRow(FileAndStudentData f, List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            if (!Convert.ToBoolean(f.ErrorWhileCollectingData))
            {
                // if file is valid, go through rubric items
                // and put in guidelines for grading
                if (rubricItemsForAssignment != null && rubricItemsForAssignment.Count > 0)
                {
                    foreach (var r in rubricItemsForAssignment)
                    {
                        var d1 = DBHelper.GetD1ScoreForStudentFile(r.IdRubricItem, f.IdStudentFile);
                        // "N3" gives three decimals; for example, 0.12345 becomes "0.123". A group
                        // separator comma would be quoted by WriteCell.
                        WriteCell(d1.ToString("N3"));
                        MoveRight();
                    }
                }
            } //end if error while collecting
        }

        /// <summary>
        /// SetupRubricGradingList must run before allRubricGradingItems is iterated.
        /// WriteFilledFileGradeData walks the same list, which keeps grade cells under their
        /// headers. An exception is reported and leaves a partly written header row.
        /// </summary>
        internal void WriteColumnNamesToFile_ForGradesFile1()
        {
            // write out the column names
            try
            {
                RubricGradingItem.SetupRubricGradingList();
                WriteCoreFileInfoColumnNamesToFile();

                // This column sits at position 26, right after the 25 student and core file
                // columns.
                WriteCellMoveRight("Compare Against");

                // go through list of rubric grading items
                // and write to the file the guideline and then the grade in grading stuff.
                foreach (var item in RubricGradingItem.allRubricGradingItems)
                {
                    item.WriteGradeColumnName(this);

                }

                //write the output grade
                WriteCellMoveRight("File Grade");
                // Ending the row sends the header line to the CSV file.
                MoveDown();
            }//end try
            catch (Exception ex)
            {
                ErrorReporting.ReportError(ex);

            }
        }

        /// <summary>
        /// Writes a graded  file to the row
        /// </summary>
        /// <param name="singleGradeFile"></param>
        internal void WriteFilledFileGradeData(FilledOutRubricItemScores singleGradeFile)
        {
            // go through rubric grading items and write the grades
            foreach (var item in RubricGradingItem.allRubricGradingItems)
                item.WriteGrade(singleGradeFile, this);

            // output grade
            WriteCellMoveRight(singleGradeFile.fileGrade.ToString("N2"));
        }
        /// <summary>
        /// Writes four student columns, then one column per rubric item labelled with its share of
        /// the grade. Two late-penalty columns are added only when CheckIfLate is on, and a final
        /// total column ends the row.
        /// </summary>
        internal void WriteColumnNamesToFile_ForGradesCombined2(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            WriteStudentIdentificationColumnNamesToFile();

            foreach (var item in rubricItemsForAssignment)
            {
                WriteCellMoveRight(item.Name + " score [" + item.PercentOfTotalGrade + "% of Grade]");
            }

            if (Config.CheckIfLate)
            {
                WriteCellMoveRight("Total Grade before Late Penalty");
                // "N1" shows one decimal; for example, 10 becomes "10.0".
                WriteCellMoveRight("Late Penalty ["+Config.LatePenaltyPercentage.ToString("N1")+"% of Grade]");

            }

            WriteCellMoveRight("Total Grade");
            MoveDown();
        }


        /// <summary>
        /// Writes the names to worksheet row 2 while also buffering them as CSV, then puts column
        /// indices on row 1. Both outputs therefore end up with the index row first and the names
        /// row second. The returned list holds the names in the same order they were written.
        /// </summary>
        internal List<string> WriteColumnNamesToFile_ForMailMergeGrades(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            // this list will be returned to the mail merge page for use.
            List<string> returnedList = new List<string>();
            // Starting on row 2 leaves row 1 free for the index row written below.
            excelRow = 2;

            string input;

            var columns_start_list = WriteStudentIdentificationColumnNamesToFile();

            returnedList.AddRange(columns_start_list);
            
            foreach (var item in rubricItemsForAssignment)
            {



                // write the file path that they submitted
                input = "File Path To Student File";
                WriteCellMoveRight(input);
                returnedList.Add(input);

                // Runs again before each rubric item's pass over allRubricGradingItems.
                RubricGradingItem.SetupRubricGradingList();

                // go through rubric grading items
                // and write to the file the grade      
                foreach (var gradeitem in RubricGradingItem.allRubricGradingItems)
                {
                    // this method also returns the column name
                    // it gets skipped if the filter would cause inclusion of it
                    var list = gradeitem.WriteGradeColumnName_MailMerge(item, this);
                    // Only non-empty lists add names, so a grade item that returns nothing adds
                    // nothing to the returned list.
                    if(list.Count>0)
                        returnedList.AddRange(list);
                } //foreach (var gradeitem


                //compute the subtotal for this rubric item
                input = "Subtotal score for " + item.Name + " [" + item.PercentOfTotalGrade + "% of Assignment Grade] ";
                WriteCellMoveRight(input);
                returnedList.Add(input);


            }//end foreach rubric item


            if (Config.CheckIfLate)
            {
                // The format gives the full month name, the day, the year, and a 12-hour time with
                // AM/PM.
                input = $"Total Grade before Late Penalty [Due date {Config.AssignmentDueDateForLateCheck.ToString("MMMM d yyyy hh:mm tt")}]";
                WriteCellMoveRight(input);
                returnedList.Add(input);

                input = "Late Penalty [" + Config.LatePenaltyPercentage.ToString("N1") + "% off Grade] ";
                WriteCellMoveRight(input);
                returnedList.Add(input);
            }

            input = "Total Grade";
            WriteCellMoveRight(input);
            returnedList.Add(input);


            //at this point, we need to count the number of columns, 
            //and then add that many columns going down.
            string columnNames;
            int numberOfColumns;
            // The buffered names line is saved here so the index line can be sent to the CSV file
            // first.
            columnNames = b.ToString();
            b.Clear();

            // Each header cell moved one column right, so 5 names leave excelColumn at 6, which
            // gives 5 columns, whatever commas the names hold.
            numberOfColumns = excelColumn - 1;

            // write out the list of colunmns
            excelRow = 1;
            excelColumn = 1;

            // For example, five names produce the cells "0" through "4".
            for (int i = 0; i < numberOfColumns; i++)
            {
                WriteCellMoveRight($"{i}");
            }
            MoveDown();
            // Restores the saved names line so the next MoveDown writes it as the second CSV line,
            // leaving the cursor on row 3.
            b.Append(columnNames);
            MoveDown();


            return returnedList;
        }

        /// <summary>
        /// The message is written only on error, but the cursor always moves one column so the row
        /// layout is the same either way.
        /// </summary>
        internal void WriteErrorMessagesToRow(FileAndStudentData f)
        {
            //if there is an error while opening the file
            //put some basic into in
            if (Convert.ToBoolean(f.ErrorWhileCollectingData))
            {
                WriteCell("Error while opening or reading file. ");
            }

            MoveRight();
        }

        internal void WriteDrawingViewDataToMultipleRows(FileAndStudentData f)
        {
            // Only drawings (TypeSW 3) with feature export turned on produce rows. Each view
            // becomes its own row, ended by MoveDown.
            if (f.TypeSW == 3 && Config.ExportFeatureData)
            {
                var viewlist = DBHelper.GetListOfDrawingViewForAFile(f.File_Id);
                foreach (var item in viewlist)
                {
                    WriteCell(" ");
                    MoveRight();


                    // Commas in view names are replaced with spaces.
                    WriteCell(item.Name.Replace(',', ' '));
                    MoveRight();

                    WriteCell(gwDrawingView.ConvertDrawingViewTypeToString(item.type_view));
                    MoveRight();

                    // Rotation is filled only for view types 7 and 4. Other types leave the cell
                    // empty, but the cursor still moves so later columns stay aligned.
                    if (item.type_view == 7 || item.type_view == 4)
                        WriteCell(gwDrawingView.ConvertNamedRotationToString(item.namedRotation));
                    MoveRight();

                    WriteCell(item.referencedDoc);
                    MoveRight();

                    WriteCell(item.annotationCount);
                    MoveRight();

                    MoveDown();
                }



            }
        }

        /// <summary>
        /// A null value becomes 0 before the enum cast. Values outside the switch give "Unkown".
        /// </summary>
        internal static string EquationTypeToString(long? e)
        {
            return EquationTypeToString((EquationTypes_e)Convert.ToInt32(e));
        }

        /// <summary>
        /// Converts an EquationTypes_e into it's enum equivalent.  Used when generating
        /// text files.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        internal static string EquationTypeToString(EquationTypes_e e)
        {
            switch (e)
            {
                case EquationTypes_e.lessThan:
                    return "<";
                case EquationTypes_e.lessThanOrEqual:
                    return "<=";
                case EquationTypes_e.equal:
                    return "=";
                case EquationTypes_e.greaterThanOrEqual:
                    return ">=";
                case EquationTypes_e.greaterThan:
                    return ">";
                default:
                    return "Unkown";
            }
        }

        /// <summary>
        /// Writes one row per database feature. When only post-origin features are wanted, every
        /// feature up to and including the first "OriginProfileFeature" is dropped. For example,
        /// [Plane, origin, Extrude] yields only an Extrude row; if no origin feature exists, no
        /// rows are written.
        /// </summary>
        internal void WriteFeatureDataToMultipleRows(FileAndStudentData f)
        {
            // Stays false until the origin profile feature is reached, and is then set for the
            // rest of the list.
            var showOnlyAfterOriginFeatures = false;

            if (Config.ExportFeatureData)
            {
                var featurelist = DBHelper.GetListOfFeaturesforAFile(f.File_Id);
                foreach (var item in featurelist)
                {
                    //when only features after the origin are wanted,
                    //skip features until the origin profile feature has been passed
                    if (Config.OnlyShowFeaturesAfterOriginInOutputFiles && !showOnlyAfterOriginFeatures)
                    {
                        if (item.Type == "OriginProfileFeature")
                        {
                            showOnlyAfterOriginFeatures = true;
                        }
                        // Skips the origin feature itself as well as everything before it.
                        continue;
                    }

                    //skip column for feature
                    WriteCell(" ");
                    MoveRight();

                    //feature name
                    WriteCell(item.Name.Replace(',', ' '));
                    MoveRight();

                    //feature type
                    WriteCell(item.Type);
                    MoveRight();

                    //CREATED BY
                    WriteCell(item.CreatedBy);
                    MoveRight();

                    //DATE CREATED
                    WriteCell(item.DateCreated);
                    MoveRight();

                    //DATE MODIFIED
                    WriteCell(item.DateModified);
                    MoveRight();

                    // FULLY DEFINED SKETCH
                    WriteCell(ConvertFullyDefinedValueToText(item.FullDefined));
                    MoveRight();

                    //NUMBER OF SKETCH RELATIONS
                    WriteCell(ConvertSketchRelationCountToString(item.NumSketchRelations, item.Type, f.TypeSW));
                    MoveRight();

                    MoveDown();
                }

            }
        }

        /// <summary>
        /// TypeSW 1 is a part. A null count in that case gives "Not Collected", so it can be told
        /// apart from 0.
        /// </summary>
        private string ConvertSketchRelationCountToString(long? numSketchRelations, string featuretype, long? typeSW)
        {

            if (typeSW == 1 && featuretype == "ProfileFeature")
            {
                if (numSketchRelations == null)
                    return "Not Collected";

                return numSketchRelations.ToString();
            }

            return "";
        }

        /// <summary>
        /// Converts the constraintstatus_e into text.
        /// </summary>
        /// <param name="fullDefined">if null or unknown, returns "NA"</param>
        /// <returns></returns>
        static string ConvertFullyDefinedValueToText(long? fullDefined)
        {
            if (fullDefined != null)
            {
                switch (fullDefined)
                {
                    case 3L:
                        return "Fully Defined";
                    case 7L:
                        return "Auto solve turned off";
                    case 6L:
                        return "Invalid solution";
                    case 5L:
                        return "No Solution";
                    case 4L:
                        return "Over Constrained";
                    case 2L:
                        return "Under Defined";
                    case 1L:
                        return "Unknown Constraint Status";
                    case 0L:
                        return "";

                    default:
                        break;
                }
            }

            return "NA";

        }

        /// <summary>
        /// Writes the label in column 1 and then moves 25 times to column 26, past the 25 student
        /// and core columns. Each error value follows, for example 0.0456 becomes "0.046". The row
        /// is not ended.
        /// </summary>
        internal void WriteEstimatedErrorRow(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            if (rubricItemsForAssignment.Count > 0)
            {
                WriteCell("Estimated Error for each comparison ( +- )");
                for (int i = 0; i < 25; i++)
                {
                    MoveRight();
                }

                // add estimated error row
                foreach (var r in rubricItemsForAssignment)
                {
                    WriteCell(Convert.ToDouble(r.EstimatedAccuracyD1scores).ToString("N3"));
                    MoveRight();
                }
            }//end if rubric item list>0       
        }

        internal void WriteWelraLixEndingInfo()
        {
            // Config.buildNumber is added to the text; the caller ends the row.
            WriteCell("Generated by Garterel v" + Config.buildNumber);
            MoveDown();
            WriteCell("www.grading-vendor.example");
        }

        /// <summary>
        /// Writes a text overview one cell at a time. The bullets for the rubric-based sheets
        /// appear only when rubric items exist. The count section is inside try, so a database
        /// error is reported and the closing info is still written.
        /// </summary>
        internal void GenerateSummarySheet()
        {
            WriteCell(DBHelper.currentAssignmentName + " summary");
            FormatCell_Header1();
            MoveDown();

            WriteCell("This excel document contains multiple sheets:");
            MoveDown();
  

            WriteCell("*");
            MoveRight();
            WriteCell("RawData - Contains basic information that Garterel extracted from each file");
            MoveDown();

            MoveDown();
            var length = DBHelper.GetListOfRubricItemJoinFile().Count();

            if (length > 0)
            {
                WriteCell("*");
                MoveRight();
                WriteCell("File Grades - Contains information about how Garterel graded every file using the rubric items.");
                MoveDown();

                MoveDown();
                WriteCell("*");
                MoveRight();
                WriteCell("Assignment Grades - Contains information about how Garterel combined multiple file grades and late penalties to compute the student's entire grade. ");
                MoveDown();

                MoveDown();
                WriteCell("*");
                MoveRight();
                WriteCell("Mail Merge - Shows how a student's assignment was calculated. Each row is for a single student.");
                MoveDown();


                MoveDown();
            }
            WriteCell("*");
            MoveRight();
            WriteCell("Plagiarism analysis - Contains information about which files were flagged by the selected plagiarism checks.");
            MoveDown();


            MoveDown();
            MoveDown();

            try
            {
                int filesinsubmission = DBHelper.GetNumberOfFilesInSelectedAssignment();
                int featureinsubmission = DBHelper.GetNumberOfFeaturesInSelectedAssignment();
                int studentsSubmit = DBHelper.GetNumberOfStudentsWhoSubmittedSomething();
                int viewinsubmission = DBHelper.GetNumberOfDrawingViewsInSelectedAssignment();

                // Counts are shown only when both files and submitting students are above zero.
                if (filesinsubmission > 0 && studentsSubmit > 0)
                {
                    WriteCell(DBHelper.currentAssignmentName + " contains:");
                    MoveDown();

                    WriteCell(filesinsubmission + " Files");
                    MoveDown();

                    WriteCell(featureinsubmission + " Features");
                    MoveDown();

                    WriteCell(studentsSubmit + " students submitted a file");
                    MoveDown();
                }
                else
                {
                    WriteCell(DBHelper.currentAssignmentName + " has no data.");
                }

                MoveDown();
            }
            catch (Exception ex)
            {
                ErrorReporting.ReportError(ex);
            }

            MoveDown();

            WriteWelraLixEndingInfo();
        }

        /// <summary>
        /// Puts the marker and text in the first two columns of a row of their own.
        /// </summary>
        internal void WriteBulletPoint(string v)
        {
            WriteCellMoveRight("*");
            WriteCellMoveRight(v);
            MoveDown();
        }

        /// <summary>
        /// Header cells follow the list order, which WriteRubricDataToRow also uses.
        /// </summary>
        internal void WriteRubricColumnNames(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            //adding in guide and file
            foreach (var item in rubricItemsForAssignment)
            {
                WriteCellMoveRight("Compare '" + item.Name + "' Using File '" + item.FileName + "'");
            }
        }

        /// <summary>
        /// Each rubric item becomes a full core-info row. An exception is reported, and the loop
        /// moves on to the next item without ending the failed row.
        /// </summary>
        internal void WriteRubricItemDataToRows(List<RubricItemJoinFile> rubricItemsForAssignment)
        {
            foreach (var ru in rubricItemsForAssignment)
            {
                try
                {
                    var f = ConvertRubricItemJoinFile_to_FileAndStudentData(ru);
                    WriteCoreFileInfoToRow(f);

                    MoveDown();
                } //end try 
                catch (Exception ex)
                {
                    ErrorReporting.ReportError(ex);
                }
            }

        }

        /// <summary>
        /// This allows us to take rubric item joinfiles and convert them into
        /// filesandstudent data.  Since the output page code works with file and studnet data
        /// type nicley, we can avoid writing another module.
        /// </summary>
        /// <param name="ru"></param>
        /// <returns></returns>
        internal static FileAndStudentData ConvertRubricItemJoinFile_to_FileAndStudentData(RubricItemJoinFile ru)
        {
            // The placeholder identity fills the four student columns so rubric rows stand apart
            // from student rows. Null dates become DateTime.MinValue.
            var f = new FileAndStudentData
            {
                ExtractedUsername = "Compare",
                EmailAddress = "rubric@grading-vendor.example",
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
                NumberOfFeaturesAfterOrigin = ru.NumberOfFeaturesAfterOrigin
            };
            return f;
        }

        /// <summary>
        /// Maps 1 to "Part", 2 to "Assembly" and 3 to "Drawing"; any other value gives an empty
        /// string.
        /// </summary>
        internal static string ConvertSWTypeToString(int type)
        {
            string s = "";
            if (type == 1)
                s = "Part";
            else if (type == 2)
                s = "Assembly";
            else if (type == 3)
                s = "Drawing";
            return s;
        }

        /// <summary>
        /// Cell order matches columns_start.
        /// </summary>
        internal void StudentIDInfoToFile_using_StudentAndFileGradessAndFiles(StudentAndFileGrades sAndFiles)
        {
            WriteCellMoveRight(sAndFiles.username);
            WriteCellMoveRight(sAndFiles.email);
            WriteCellMoveRight(sAndFiles.firstname);
            WriteCellMoveRight(sAndFiles.lastname);
        }

        internal static string ConvertSWTypeToString(long? typeSW)
        {
            return ConvertSWTypeToString(Convert.ToInt32(typeSW));
        }


        /// <summary>
        /// Keeps the worksheet column and the CSV field count moving in step.
        /// </summary>
        internal void MoveRight()
        {
            excelColumn++;
            b.Append(",");
        }

        /// <summary>
        /// Sends the buffered line to the file and starts the next row at column 1.
        /// </summary>
        internal void MoveDown()
        {
            outputFile.WriteLine(b.ToString());

            b.Clear();
            excelColumn = 1;
            excelRow++;
        }

        void WriteCell(string v)
        {
            // A value holding a comma, quote or line break is quoted for the CSV line, with its
            // quotes doubled, so it stays one CSV cell.
            b.Append(v != null && v.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v);
            // The worksheet gets the raw value, without CSV quoting.
            ws.Cell(excelRow, excelColumn).Value = v;
        }

        void WriteCell(double? v)
        {
            // A null value becomes 0 and is printed in the current culture. A decimal comma there
            // is quoted by WriteCell.
            var s = Convert.ToDouble(v).ToString();
            WriteCell(s);
        }

        void WriteCell(DateTime? date)
        {
            // A null date becomes DateTime.MinValue, printed in the current culture.
            var s = Convert.ToDateTime(date).ToString();
            WriteCell(s);
        }

        internal void WriteCellMoveRight(string name)
        {
            WriteCell(name);
            MoveRight();
        }

        void WriteCellMoveRight(long? v)
        {
            // A null value gives "0"; for example, 12 gives "12".
            WriteCellMoveRight(Convert.ToInt32(v).ToString());
        }

        void WriteCellMoveRight(double? v)
        {
            // A null value gives "0", printed in the current culture.
            WriteCellMoveRight(Convert.ToDouble(v).ToString());
        }

        void WriteCellMoveRight(DateTime? v)
        {
            WriteCell(v);
            MoveRight();
        }

        /// <summary>
        /// For example, "Sketch1" with status 2 gives "[Sketch1 is Under Defined]".
        /// </summary>
        internal static string GenerateNotFullyDefinedSketchMessage(Feature item)
        {
            return "[" + item.Name + " is " + ConvertFullyDefinedValueToText(item.FullDefined) + "]";

        }

        /// <summary>
        /// Styles the cell under the cursor, so it must be called before the cursor moves away.
        /// </summary>
        void FormatCell_Header1()
        {
            ws.Cell(excelRow, excelColumn).Style.Font.Bold = true;
            ws.Cell(excelRow, excelColumn).Style.Font.FontSize = 20;
        }

        /// <summary>
        /// Writes a single styled cell and ends the row.
        /// </summary>
        internal void WriteFormattedHeaderCell(string input)
        {
            WriteCell(input);
            FormatCell_Header1();
            MoveDown();
        }

        public void Dispose()
        {
            // A pending partial row is written without a line break. Rows already ended were
            // written by MoveDown.
            outputFile.Write(b.ToString());
            outputFile.Dispose();
        }
    }
}
