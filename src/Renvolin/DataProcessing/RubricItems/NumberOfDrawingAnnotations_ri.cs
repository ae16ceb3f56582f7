/*
 * Grades how many annotations the drawing that uses the student's model has, comparing that count
 * with a required number through the configured equation type, and writes the matching columns.
 * GradeFile finds the drawing through GetDrawingFile and returns the full percent of grade or 0.
 * It also records a 100 or 0 score with the grading flag. Each header writer and grade writer here
 * emits two cells per item, the score and the drawing file name; the findings export writes two NA
 * cells when grading was off.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using Renvolin.Data;
using Renvolin.Database;
using Renvolin.DataProcessing.RubricItems;

namespace Renvolin.DataProcessing.RubricItems
{
    internal class NumberOfDrawingAnnotations_ri : RubricGradingItem_Drawing
    {
        public NumberOfDrawingAnnotations_ri()
        {
            this.columnName_grades_file1 = "Count Number of Annotations in Drawing Check";

            this.FilledOutRubricItemScores_IsGradingName = "GradingDrawingFileAnnotationCount";
            this.FilledOutRubricItemScores_ScoreName = "DrawingFileAnnotationCountScore";

            this.RubricItem_DoGradeName = "CheckNumberAnnotationsInDrawing";
            this.RubricItem_PercentOrGrade = "NumberAnnotationsInDrawingPercentOfGrade";
        }

        /// <summary>
        /// Any nonzero CheckNumberAnnotationsInDrawing turns grading on. The flag is set before the
        /// drawing lookup, so a missing drawing still counts as graded and returns 0.
        /// </summary>
        public override double GradeFile(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores localFilledOutRubricScores, double d1score = 0)
        {
            double ru_score = 0;

            if (Convert.ToBoolean(ru.CheckNumberAnnotationsInDrawing))
            {
                localFilledOutRubricScores.GradingNumbDrawingAnnotations = true;
                //Drawing file
                FileAndStudentData drawingFile = GetDrawingFile(localFilledOutRubricScores, bestMatchFile.IdFile);
                // Without a drawing the return is 0, and DrawingFileAnnotationCountScore is not
                // written here.
                if (drawingFile == null)
                {
                    ru_score = 0;
                }
                else
                {
                    //number of annotations in model
                    var percentOfGrade = Convert.ToDouble(ru.NumberAnnotationsInDrawingPercentOfGrade);
                    var numberAnnotationsRequired = Convert.ToInt32(ru.NumberAnnotationsInDrawingNumber);
                    var annotationEquationType = (EquationTypes_e)Convert.ToInt32(ru.NumberAnnotationsInDrawingEquationType);

                    int fileNum = 0;
                    // A drawing with no recorded annotation count is compared as if it had 0
                    // annotations.
                    if (drawingFile.NumberOfAnnotations != null)
                    {
                        fileNum = (int)drawingFile.NumberOfAnnotations.Value;
                    }

                    // Example: with a required number of 6, a percent of 10 and a drawing with 8
                    // annotations, passing the equation returns 1 * 10 = 10 and stores a score of
                    // 100.
                    if (GradeUsingEquation(fileNum, numberAnnotationsRequired, annotationEquationType))
                    {
                        ru_score = 1 * percentOfGrade;
                        localFilledOutRubricScores.DrawingFileAnnotationCountScore = 100;
                    }
                    else
                    {
                        // This one assignment clears the stored score and the return value
                        // together.
                        ru_score = (localFilledOutRubricScores.DrawingFileAnnotationCountScore = 0);
                    }
                }
            }
            else
            {
                localFilledOutRubricScores.GradingNumbDrawingAnnotations = false;
            }

            return ru_score;
        }

        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            var names = new List<string>();

            // Only the value 1 writes headers, while GradeFile accepts any nonzero value.
            // WriteGrade_MailMerge uses the same test, which keeps each cell under its header.
            if (ru.CheckNumberAnnotationsInDrawing == 1)
            {
                //Number of Annotations in Drawing File Referencing 'Material' Rubric Item. [10% of File Grade](Number of Drawing Annotations = 6)
                string drwNameString = "Number of Annotations in Drawing File Referencing '{0}'. [{1}% of File Grade](Number of Drawing Annotations {2} {3})";

                //1. Get equation type
                string equation = OutputFileUtility.EquationTypeToString(ru.NumberAnnotationsInDrawingEquationType);

                //2. Make col name
                string colNAme = string.Format(drwNameString, ru.Name, ru.NumberAnnotationsInDrawingPercentOfGrade, equation, ru.NumberAnnotationsInDrawingNumber);
                //3. Write
                export.WriteCellMoveRight(colNAme);
                //4.
                names.Add(colNAme);

                string colNAme1 = $"Drawing file used for Grading Annotation Count";

                export.WriteCellMoveRight(colNAme1);

                names.Add(colNAme1);
            }

            return names;
        }

        /// <summary>
        /// Writes the score with one decimal and then the drawing file name, in the same order as
        /// the mail-merge headers.
        /// </summary>
        internal override void WriteGrade_MailMerge(FilledOutRubricItemScores ff, RubricItemJoinFile ru, OutputFileUtility export)
        {
            if (ru.CheckNumberAnnotationsInDrawing == 1)
            {
                export.WriteCellMoveRight(ff.DrawingFileAnnotationCountScore.ToString("N1"));
                export.WriteCellMoveRight(ff.DrawingMatch_FileName);
            }
        }

        /// <summary>
        /// Findings-export headers; WriteGrade must write exactly these two cells on every row.
        /// </summary>
        internal override void WriteGradeColumnName(OutputFileUtility o)
        {
            o.WriteCellMoveRight($"Number of Annotations Check Using Drawing File Referencing Rubric Item.");
            o.WriteCellMoveRight($"Drawing File Used For Number of Annotations Check");
        }

        /// <summary>
        /// Decides from the flag that GradeFile set, not from the rubric, and writes two NA cells
        /// when the flag is false.
        /// </summary>
        internal override void WriteGrade(FilledOutRubricItemScores singleGradeFile, OutputFileUtility o)
        {
            if (singleGradeFile.GradingNumbDrawingAnnotations == true)
            {
                o.WriteCellMoveRight(singleGradeFile.DrawingFileAnnotationCountScore.ToString("N1"));
                o.WriteCellMoveRight(singleGradeFile.DrawingMatch_FileName);
            }
            else
            {
                o.WriteCellMoveRight($"NA");
                o.WriteCellMoveRight($"NA");
            }
        }
    }
}
