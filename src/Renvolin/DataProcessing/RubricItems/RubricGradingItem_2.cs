/*
 * Template for rubric items whose score comes from a single subclass method. GradeFile reads the
 * grading flag by reflection and stores it on the score record. When grading is on, it calls
 * GradeFile_IfGrading, stores that raw score, and returns it scaled by the item's percent of the
 * file grade. The mail-merge header method follows the same flag and writes either one header from
 * the subclass or several, depending on number_of_column_in_outputs.
 */
using Renvolin.Database;
using Renvolin.DataProcessing.EditorUI;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Renvolin.DataProcessing.RubricItems
{
    abstract class RubricGradingItem_2 : RubricGradingItem
    {

        //update this (if desired) in the constructor to write a custom number of columns as output to excel
        internal int number_of_column_in_outputs = 1;

        #region grade file
        //use this function to insert code specifically for this class of Rubric item
        public abstract double GradeFile_IfGrading(Renvolin.Database.FileAndStudentData bestMatchFile, RubricItemJoinFile ru);

        /// <summary>
        /// Example: a raw score of 100 with a percent of 25 returns 25. When grading is off it
        /// returns 0 and leaves the score field unchanged.
        /// </summary>
        public override double GradeFile(Renvolin.Database.FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores filledScore, double d1score = 0)
        {
            Type t = typeof(Renvolin.Database.RubricItemJoinFile);
            // Any value other than 1, including 0, turns grading off for this item.
            int doGrade = Convert.ToInt32(t.GetProperty(RubricItem_DoGradeName, BindingFlags.Public | BindingFlags.Instance).GetValue(ru));
            bool isGrading = true;
            if(doGrade == 1)
            {
                isGrading = true;
            }
            else
            {
                isGrading = false;
            }

            var a2 = typeof(FilledOutRubricItemScores);
            // The flag is stored before grading so that WriteGrade shows "NA" for items that were
            // skipped.
            a2.GetField(FilledOutRubricItemScores_IsGradingName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(filledScore, isGrading);

            if (isGrading)
            {
                var score = GradeFile_IfGrading(bestMatchFile, ru);

                a2.GetField(FilledOutRubricItemScores_ScoreName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(filledScore, score);

                var percentOfFileGradeObj = t.GetProperty(RubricItem_PercentOrGrade, BindingFlags.Public | BindingFlags.Instance).GetValue(ru);
                // The stored percent runs from 0 to 100, so it is divided by 100 here to turn it
                // into a factor.
                var percentOfFileGrade = Convert.ToDouble(percentOfFileGradeObj) / 100;
                var result = score * percentOfFileGrade;
                return result;
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region write excel
        /// <summary>
        /// Writes headers only when the grading flag is 1, so the columns match
        /// WriteGrade_MailMerge. A column count below 1 throws.
        /// </summary>
        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> re = new List<string>();

            Type t = typeof(Renvolin.Database.RubricItemJoinFile);
            int doGrade = Convert.ToInt32(t.GetProperty(RubricItem_DoGradeName, BindingFlags.Public | BindingFlags.Instance).GetValue(ru));
            double percentOfFileGrade = Convert.ToDouble(t.GetProperty(RubricItem_PercentOrGrade, BindingFlags.Public | BindingFlags.Instance).GetValue(ru));
            if (doGrade == 1)
            {
                if (number_of_column_in_outputs == 1)
                {
                    var columnName = GenerateColumnName_MailMerge_IfGrading(ru, percentOfFileGrade);

                    export.WriteCellMoveRight(columnName);
                    re.Add(columnName);
                }
                else if (number_of_column_in_outputs > 1)
                {
                    var colNames = GenerateMultipleColumnName_MailMerge_IfGrading(ru, percentOfFileGrade);
                    foreach(var colName in colNames)
                    {
                        export.WriteCellMoveRight(colName);
                        re.Add(colName);
                    }
                }
                else
                {
                    throw new Exception("number of columns cannot be 0");
                }
            }

            return re;
        }

        internal abstract string GenerateColumnName_MailMerge_IfGrading(RubricItemJoinFile ru, double percentOfGrade);

        internal List<string> GenerateMultipleColumnName_MailMerge_IfGrading(RubricItemJoinFile ru, double percentOfGrade)
        {
            return new List<string>();
        }


        #endregion
    }

}
