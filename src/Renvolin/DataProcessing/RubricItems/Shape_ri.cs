/*
 * Grades how closely a student's part shape matches the rubric. It uses a D1 score passed in by
 * the caller, which counts as a match when it is within EstimatedAccuracyD1scores of 100, and then
 * confirms the match with the principal moments of inertia over density and the
 * surface-area-to-volume ratio. A confirmed match earns the full percent. Otherwise partial
 * credit, if enabled, is worked out from the D1 score. GradeFile sets the fields directly, while
 * the base WriteGrade reads them back by reflection using the names set in the constructor.
 */
using System;
using System.Collections.Generic;

namespace Renvolin.DataProcessing.RubricItems
{
    using Renvolin.Database;
    using Renvolin.Data;
    using Renvolin.DataProcessing.StudentProcessing;
    using Renvolin.DataProcessing.EditorUI;

    class Shape_ri : RubricGradingItem
    {
        /// <summary>
        /// These names must match the fields and properties that GradeFile sets directly, because
        /// the base write methods read them by reflection.
        /// </summary>
        public Shape_ri()
        {
            columnName_grades_file1 = "Composite Shape Score Check";
            
            FilledOutRubricItemScores_IsGradingName = "GradingShape";
            FilledOutRubricItemScores_ScoreName = "shapeScore";
            RubricItem_DoGradeName = "DoCompareShape";
            RubricItem_PercentOrGrade = "ShapePercentOfGrade";
        }

        public override double GradeFile(FileAndStudentData bestMatchFile, Renvolin.Database.RubricItemJoinFile ru, ref FilledOutRubricItemScores fRubric, double d1ShapeScore = 0)
        {
            double re = 0;
            if (Convert.ToBoolean(ru.DoCompareShape))
            {
                #region do grading item
                fRubric.GradingShape = true;
                //only compare the shape if it passes the d1 eval within the error allowed	
                bool didShapeMatch = false;
                // Strict comparison. Example: with an accuracy of 2, a D1 score of 99.5 is inside
                // the band, while 98 (difference exactly 2) is not.
                if (Math.Abs(Convert.ToDouble(d1ShapeScore - 100)) < ru.EstimatedAccuracyD1scores)
                {
                    if (CheckIfFileIsCorrectUsingOtherMetrics(bestMatchFile, ru) == true)
                    {
                        fRubric.shapeScore = 100;
                        // Returns the full percent, for example 30, which equals 100 × 30 / 100.
                        re = Convert.ToDouble(ru.ShapePercentOfGrade);
                        didShapeMatch = true;
                    }
                    else
                    {
                        // A score inside the band that fails the confirm step is pushed below the
                        // band. Example: 99.5 with an accuracy of 2 becomes 96.5, which is then
                        // used for partial credit.
                        d1ShapeScore = Convert.ToDouble(d1ShapeScore - ru.EstimatedAccuracyD1scores) - 1;
                    }
                }

                // Example: a D1 score of 80 with a percent of 30 returns 24 and stores 80 as the
                // shape score.
                if (!didShapeMatch && Convert.ToBoolean(ru.UsePartialCredit))
                {
                    //match not found, use partial credit

                    re = Convert.ToDouble((d1ShapeScore * ru.ShapePercentOfGrade) / 100);
                    fRubric.shapeScore = d1ShapeScore;

                }
                else if (!didShapeMatch && !Convert.ToBoolean(ru.UsePartialCredit))
                {

                    //match not found, don't use partial credit
                    fRubric.shapeScore = 0;
                }

                #endregion
            }
            else
            {
                //do not do shape grading item
                fRubric.GradingShape = false;
            }
            return re;

        }

        /// <summary>
        /// Inertia is compared only when the X moment is present. Each axis's moment over density
        /// must be within an absolute 1e-5 of the rubric's value. The surface-area-to-volume ratio
        /// must be within a relative 1e-5 of the rubric's ratio.
        /// </summary>
        private static bool CheckIfFileIsCorrectUsingOtherMetrics(FileAndStudentData bestMatchFile, RubricItemJoinFile ru)
        {
            double errorAllowed = 0.00001;

            if (bestMatchFile.PrincipleMomentOfInertiaX!=null)
            {
                var float1 = bestMatchFile.PrincipleMomentOfInertiaX / bestMatchFile.Density;
                var float2 = ru.PrincipleMomentOfInertiaX / ru.Density;

                if (Math.Abs(Convert.ToDouble(float1 - float2)) > errorAllowed)
                {
                    return false;
                }

                float1 = bestMatchFile.PrincipleMomentOfInertiaY / bestMatchFile.Density;
                float2 = ru.PrincipleMomentOfInertiaY / ru.Density;

                if (Math.Abs(Convert.ToDouble(float1 - float2)) > errorAllowed)
                {
                    return false;
                }

                float1 = bestMatchFile.PrincipleMomentOfInertiaZ / bestMatchFile.Density;
                float2 = ru.PrincipleMomentOfInertiaZ / ru.Density;

                if (Math.Abs(Convert.ToDouble(float1 - float2)) > errorAllowed)
                {
                    return false;
                }
            }

            var smallerNum = Convert.ToDouble((bestMatchFile.SurfaceArea / bestMatchFile.Volume));
            var biggerNum = Convert.ToDouble(ru.SurfaceArea / ru.Volume);

            // The difference is divided by the rubric's ratio. Example: 0.500001 against 0.5 gives
            // 2e-6, which passes.
            if (Math.Abs(smallerNum - biggerNum) / biggerNum > errorAllowed)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Adds the header only when shape comparison is on, and notes in it when partial credit is
        /// in use.
        /// </summary>
        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> re = new List<string>();
            if (ru.DoCompareShape == 1)
            {
                var columnName = "Shape Grade of " + ru.Name + " score [" + ru.ShapePercentOfGrade + "% of File Grade] (Correct value 100%)";
                if (ru.UsePartialCredit == 1)
                {
                    columnName = columnName + " Partial credit applied";
                }
                export.WriteCellMoveRight(columnName);
                re.Add(columnName);
            }

            return re;
        }
    }
}
