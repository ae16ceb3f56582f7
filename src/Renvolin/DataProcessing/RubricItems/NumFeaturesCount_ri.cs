/*
 * Grades whether a file's count of features after the origin meets a comparison set in the rubric,
 * scoring 0 or 100. The base RubricGradingItem_2 reads the grading flag and percent by reflection
 * using the names set in the constructor, calls GradeFile_IfGrading only when grading is on, and
 * scales its result by that percent.
 */
using Renvolin.Database;
using Renvolin.Data;
using Renvolin.DataProcessing.EditorUI;
using System;

namespace Renvolin.DataProcessing.RubricItems
{
    class NumFeaturesCount_ri : RubricGradingItem_2
    {
        /// <summary>
        /// Each of these five names is looked up by reflection, and Validate throws if any of them
        /// is null or empty.
        /// </summary>
        public NumFeaturesCount_ri()
        {
            FilledOutRubricItemScores_IsGradingName = "GradingNumFeaturesCount";
            FilledOutRubricItemScores_ScoreName = "NumFeaturesCountScore";
            RubricItem_DoGradeName = "CheckNumberOfFeatures";
            RubricItem_PercentOrGrade = "NumFeaturesPercentOfGrade";
            columnName_grades_file1 = "Number of Features Check";
        }

        public override double GradeFile_IfGrading(FileAndStudentData bestMatchFile, RubricItemJoinFile ru)
        {
            int requiredValue = Convert.ToInt32(ru.NumFeatureNumber);
            int equationType = Convert.ToInt32(ru.NumFeatureEquationType);

            int studentValue = (int)bestMatchFile.NumberOfFeaturesAfterOrigin;

            // The stored number is cast straight to the enum, so a value that matches none of the
            // five comparisons makes GradeUsingEquation return false and the score 0.
            var b = GradeUsingEquation(studentValue, requiredValue, (EquationTypes_e)equationType);

            if (b)
            {
                return 100;
            }
            else
            {
                return 0;
            }
        }
     
        internal override string GenerateColumnName_MailMerge_IfGrading(RubricItemJoinFile ru, double percentOfGrade)
        {
            int equationType = Convert.ToInt32(ru.NumFeatureEquationType);
            int number = Convert.ToInt32(ru.NumFeatureNumber);

            // Example: equation type equal and number 12 for an item worth 10% gives a header
            // ending "[10% of File Grade](Number of Features is" followed by the equation text and
            // 12.
            var re = string.Format("Grade for Number Of Features in file. {0}. [{1}% of File Grade](Number of Features is {2} {3})", ru.Name, percentOfGrade, OutputFileUtility.EquationTypeToString(equationType), number);
            return re;
        }
    }
}
