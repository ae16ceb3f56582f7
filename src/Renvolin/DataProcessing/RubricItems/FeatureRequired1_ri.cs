/*
 * Grades a rubric item that requires a certain count of one feature type in the student's model,
 * and writes its mail-merge header. GradeFile loads the model's features through GetFeatures1 and
 * counts those whose Type equals the configured name. It compares that count with the configured
 * number using the configured equation type, then returns either the full percent of grade or 0.
 * It also records a 0 or 100 score and the grading flag on the filled-out rubric.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Renvolin.Data;
using Renvolin.Database;
using Renvolin.DataProcessing.RubricItems;
using Console = System.Diagnostics.Debug;
namespace Renvolin.DataProcessing.RubricItems
{
    internal class FeatureRequired1_ri : RubricGradingItem
    {
        internal delegate List<Feature> GetFeatures_Del(long idfile);
        //GetFeatures
        private GetFeatures_Del GetFeatures;
        /// <summary>
        /// Feature source read by GradeFile. The constructor points it at the database helper, and
        /// the setter lets any method with the same signature replace it.
        /// </summary>
        internal GetFeatures_Del GetFeatures1 { get { return GetFeatures; } set { GetFeatures = value; } }

        public FeatureRequired1_ri()
        {
            GetFeatures1 = DBHelper.GetListOfFeaturesforAFile;

            this.columnName_grades_file1 = "Count Required Feature1 Check";

            this.FilledOutRubricItemScores_IsGradingName = "GradingCheckForFeature1";
            this.FilledOutRubricItemScores_ScoreName = "FeatureRequired1Score";

            this.RubricItem_DoGradeName = "CheckForSpecificFeature1";
            this.RubricItem_PercentOrGrade = "CheckForSpecificFeature1PercentOfGrade";
        }

        /// <summary>
        /// Only CheckForSpecificFeature1 equal to 1 turns grading on. Feature types are matched
        /// with string ==, which is ordinal and case-sensitive.
        /// </summary>
        public override double GradeFile(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores localFilledOutRubricScores, double d1score = 0)
        {
            double ru_score = 0;

            if (ru.CheckForSpecificFeature1 == 1)
            {
                localFilledOutRubricScores.GradingCheckForFeature1 = true;
                var featuresForFile = GetFeatures1(bestMatchFile.IdFile);
                // A model with no features scores 0 before the equation is consulted, so the
                // comparison never runs on an empty list.
                if (featuresForFile.Count == 0)
                {
                    ru_score = 0;
                    localFilledOutRubricScores.FeatureRequired1Score = 0;
                    return ru_score;
                }
                //Get the Features Required
                var requiredFeature = ru.CheckSpecificFeature1Name;
                //Get the number of required features in use
                var numberRequired = Convert.ToInt32(ru.CheckSpecificFeature1Number);

                //Gen the type of equation to execute
                var inEquationFormat = Convert.ToInt32(ru.CheckSpecificFeature1EquationType);

                //Get the number in file
                var numberInFile = featuresForFile.Where(aa => aa.Type == requiredFeature).Count();

                //Compare using equation
                bool gradingCheck = GradeUsingEquation(numberInFile, numberRequired, (EquationTypes_e)inEquationFormat);
                //Grade
                if (gradingCheck == true)
                {
                    // Example: with CheckForSpecificFeature1PercentOfGrade 15 this returns 100 *
                    // 0.15 = 15, while the stored score stays 100.
                    int score = 100;
                    double percentOfGrade = Convert.ToDouble(ru.CheckForSpecificFeature1PercentOfGrade) / 100.0;
                    ru_score = score * percentOfGrade;
                    localFilledOutRubricScores.FeatureRequired1Score = score;
                }
                else
                {
                    localFilledOutRubricScores.FeatureRequired1Score = 0;
                }
            }
            else
            {
                localFilledOutRubricScores.GradingCheckForFeature1 = false;
            }
            return ru_score;
        }

        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> names = new List<string>();

            if (ru.CheckForSpecificFeature1 == 1)
            {
                // The header repeats the feature name in the parenthesis as "(Number of <name>
                // <equation> <number>)", with the equation code turned into text by
                // OutputFileUtility.EquationTypeToString.
                string colNAme = string.Format("Grade for Number of '{0}' Features in file. {1}. [{2}% of File Grade](Number of {0} {3} {4})", ru.CheckSpecificFeature1Name, ru.Name, ru.CheckForSpecificFeature1PercentOfGrade, OutputFileUtility.EquationTypeToString(ru.CheckSpecificFeature1EquationType), ru.CheckSpecificFeature1Number);
                export.WriteCellMoveRight(colNAme);
                names.Add(colNAme);
            }

            return names;
        }
    }
}
