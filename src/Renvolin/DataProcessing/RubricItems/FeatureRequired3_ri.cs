/*
 * Grades the third required-feature rubric item through the RubricGradingItem_2 hooks.
 * GradeFile_IfGrading counts the model's features whose Type equals CheckSpecificFeature3Name,
 * compares that count with CheckSpecificFeature3Number using the configured equation type, and
 * returns 100 or 0. GenerateColumnName_MailMerge_IfGrading builds the matching header. Neither
 * method reads the on/off flag, stores a score or applies the percent of grade.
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
    internal class FeatureRequired3_ri : RubricGradingItem_2
    {
        internal delegate List<Feature> GetFeatures_Del(long idfile);
        //GetFeatures
        private GetFeatures_Del GetFeatures;
        /// <summary>
        /// Feature source read by GradeFile_IfGrading. The constructor sets it to the database
        /// helper, and the setter lets another source replace it.
        /// </summary>
        internal GetFeatures_Del GetFeatures1 { get { return GetFeatures; } set { GetFeatures = value; } }

        public FeatureRequired3_ri()
        {
            GetFeatures1 = DBHelper.GetListOfFeaturesforAFile;

            this.columnName_grades_file1 = "Count Required Feature3 Check";

            this.FilledOutRubricItemScores_IsGradingName = "GradingCheckForFeature3";
            this.FilledOutRubricItemScores_ScoreName = "FeatureRequired3Score";

            this.RubricItem_DoGradeName = "CheckForSpecificFeature3";
            this.RubricItem_PercentOrGrade = "CheckForSpecificFeature3PercentOfGrade";
        }

        public override double GradeFile_IfGrading(FileAndStudentData bestMatchFile, RubricItemJoinFile ru)
        {
            var featuresForFile = GetFeatures1(bestMatchFile.IdFile);
            // An empty feature list returns 0 without consulting the equation.
            if (featuresForFile.Count == 0)
            {
                return 0;
            }
            //Get the Features Required
            var requiredFeature = ru.CheckSpecificFeature3Name;
            //Get the number of required features in use
            var numberRequired = Convert.ToInt32(ru.CheckSpecificFeature3Number);

            //Gen the type of equation to execute
            var inEquationFormat = Convert.ToInt32(ru.CheckSpecificFeature3EquationType);

            //Get the number in file
            var numberInFile = featuresForFile.Where(aa => aa.Type == requiredFeature).Count();

            //Compare using equation
            bool gradingCheck = GradeUsingEquation(numberInFile, numberRequired, (EquationTypes_e)inEquationFormat);
            //Grade
            if (gradingCheck == true)
            {
                // The result is unweighted: 100 when the equation holds and 0 otherwise, never a
                // partial value.
                return 100;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds a header such as "[10% of File Grade](Number of &lt;name&gt; &lt;equation&gt;
        /// &lt;number&gt;)". The percent comes from CheckForSpecificFeature3PercentOfGrade, and the
        /// equation code is rendered by OutputFileUtility.EquationTypeToString.
        /// </summary>
        internal override string GenerateColumnName_MailMerge_IfGrading(RubricItemJoinFile ru, double percentOfGrade)
        {
            return string.Format("Grade for Number of '{0}' Features in file. {1}. [{2}% of File Grade](Number of {0} {3} {4})", ru.CheckSpecificFeature3Name, ru.Name, ru.CheckForSpecificFeature3PercentOfGrade, OutputFileUtility.EquationTypeToString(ru.CheckSpecificFeature3EquationType), ru.CheckSpecificFeature3Number);
        }
    }
}
