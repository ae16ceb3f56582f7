/*
 * Base for every rubric grading item, where each subclass scores one check of a student file.
 * Subclasses set five string names in their constructors, and the base methods use them through
 * reflection: the non-public instance fields on FilledOutRubricItemScores and the public instance
 * properties on RubricItemJoinFile. SetupRubricGradingList builds the shared list of all items
 * once and checks each item's names. The write methods put cells into an OutputFileUtility, and
 * each item's header and grade methods must write the same number of cells so the columns line up.
 */
using Renvolin.Database;
using Renvolin.Data;
using Renvolin.DataProcessing.EditorUI;
using Renvolin.DataProcessing.StudentProcessing;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace Renvolin.DataProcessing.RubricItems
{
    abstract class RubricGradingItem
    {
        /// <summary>
        /// Name of a non-public instance bool field on FilledOutRubricItemScores that records
        /// whether this item was graded.
        /// </summary>
        internal string FilledOutRubricItemScores_IsGradingName;
        /// <summary>
        /// Name of the non-public instance field on FilledOutRubricItemScores that holds this
        /// item's raw score.
        /// </summary>
        internal string FilledOutRubricItemScores_ScoreName;
        /// <summary>
        /// Name of a public property on RubricItemJoinFile; a value of 1 means this item is graded.
        /// </summary>
        internal string RubricItem_DoGradeName;
        /// <summary>
        /// Name of the public property on RubricItemJoinFile that holds this item's share of the
        /// file grade, in percent.
        /// </summary>
        internal string RubricItem_PercentOrGrade;
        /// <summary>
        /// Header text this item writes in the grade file.
        /// </summary>
        internal string columnName_grades_file1;

        #region static

        //this list will hold all grading items
        public static List<RubricGradingItem> allRubricGradingItems;

        /// <summary>
        /// Sets this item's fields on the score record and returns what it adds to the file grade;
        /// the last argument is only used by the shape item.
        /// </summary>
        public abstract double GradeFile(FileAndStudentData bestMatchFile, Renvolin.Database.RubricItemJoinFile ru, ref FilledOutRubricItemScores localFilledOutRubricScores, double d1score = 0);//for d1
        public abstract List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export);

        /// <summary>
        /// Builds the list only when it is still null, so later calls do nothing, and it validates
        /// each new item, so a missing name fails here at startup rather than during grading.
        /// </summary>
        public static void SetupRubricGradingList()
        {
            if (RubricGradingItem.allRubricGradingItems == null)
            {
                RubricGradingItem.allRubricGradingItems = new List<RubricGradingItem>
            {
                new Units_ri(),
                new Volume_ri(),
                new Material_ri(),
                new Shape_ri(),
                new SketchFullyDefined_ri(),
                new BodyCount_ri(),

                new FeatureRequired1_ri(),
                new FeatureRequired2_ri(),
                new FeatureRequired3_ri(),
                new FeatureRequired4_ri(),
                new FeatureRequired5_ri(),
                new NumFeaturesCount_ri(),
                new COM_ri(),
                new AssembInterference_ri(),
                new Timelimit_ri(),
                new NumberOfDrawingAnnotations_ri(),
                new DrawingViewOrientationsAndTypes_ri(),
            };

                foreach (var a in RubricGradingItem.allRubricGradingItems)
                {
                    a.Validate();
                }
            }
        }
        #endregion


        #region Write to Excel

        /// <summary>
        /// Writes a single header cell; an item that writes more than one grade cell must override
        /// this to match.
        /// </summary>
        internal virtual void WriteGradeColumnName(OutputFileUtility o)
        {
            o.WriteCellMoveRight(columnName_grades_file1);
        }

        internal virtual void WriteGrade(FilledOutRubricItemScores singleGradeFile, OutputFileUtility o)
        {
            Type t = typeof(FilledOutRubricItemScores);
            // If a name does not match a field, GetField returns null and the GetValue call
            // throws.
            bool isGrading = Convert.ToBoolean(t.GetField(FilledOutRubricItemScores_IsGradingName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(singleGradeFile));
            double score = Convert.ToDouble(t.GetField(FilledOutRubricItemScores_ScoreName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(singleGradeFile));

            // Ungraded items get "NA" so every row keeps the same number of cells; a score of 100
            // is written as "100.0".
            if (isGrading)
            {
                o.WriteCellMoveRight(score.ToString("N1"));
            }
            else
            {
                o.WriteCellMoveRight("NA");
            }
        }

        /// <summary>
        /// Writes the score only when the grading flag is 1 and writes nothing otherwise, which
        /// matches the mail-merge header method that adds a column only in that case.
        /// </summary>
        internal virtual void WriteGrade_MailMerge(FilledOutRubricItemScores ff, RubricItemJoinFile ru, OutputFileUtility export)
        {
            
            int doGrade = Convert.ToInt32(typeof(RubricItemJoinFile).GetProperty(RubricItem_DoGradeName, BindingFlags.Instance | BindingFlags.Public).GetValue(ru));
            var score = Convert.ToDouble(typeof(Renvolin.DataProcessing.FilledOutRubricItemScores).GetField(FilledOutRubricItemScores_ScoreName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ff));

            if (doGrade == 1)
            {
                export.WriteCellMoveRight(score.ToString("N1"));
            }
        }

        #endregion

        #region File grading helpers

        /// <summary>
        /// Tests studentValue against requiredValue. Example: 5 against 5 fails lessThan and
        /// greaterThan but passes lessThanOrEqual, equal and greaterThanOrEqual. An enum value that
        /// is not handled leaves the result false.
        /// </summary>
        internal bool GradeUsingEquation(int studentValue, int requiredValue, EquationTypes_e equation)
        {
            bool correct = false;
            switch (equation)
            {
                case EquationTypes_e.lessThan:
                    if (studentValue < requiredValue)
                    {
                        correct = true;
                    }
                    break;
                case EquationTypes_e.lessThanOrEqual:
                    if (studentValue <= requiredValue)
                    {
                        correct = true;
                    }
                    break;
                case EquationTypes_e.equal:
                    if (studentValue == requiredValue)
                    {
                        correct = true;
                    }
                    break;
                case EquationTypes_e.greaterThanOrEqual:
                    if (studentValue >= requiredValue)
                    {
                        correct = true;
                    }
                    break;
                case EquationTypes_e.greaterThan:
                    if (studentValue > requiredValue)
                    {
                        correct = true;
                    }
                    break;
            }
             
            return correct;
        }

        #endregion

        #region misc
        /// <summary>
        /// Throws if any of the five reflection names or the header is null or empty.
        /// </summary>
        internal void Validate()
        {
            List<string> valuesToCheck = new List<string>();
            valuesToCheck.Add(FilledOutRubricItemScores_IsGradingName);
            valuesToCheck.Add(FilledOutRubricItemScores_ScoreName);
            valuesToCheck.Add(RubricItem_DoGradeName);
            valuesToCheck.Add(RubricItem_PercentOrGrade);
            valuesToCheck.Add(columnName_grades_file1);

            foreach (var a in valuesToCheck)
            {
                if (a == null || a == "")
                {
                    throw new Exception("Forgot to set a key value");
                }
            }
        }
        #endregion
    }
}
