/*
 * Scores a file on how many features of one type, named by the rubric, it contains. The file's
 * feature list comes from a delegate that can be replaced. Features whose Type equals
 * CheckSpecificFeature4Name are counted, and the count is compared with
 * CheckSpecificFeature4Number using the rubric's equation type. GradeFile_IfGrading returns a
 * score of 0 or 100 to the RubricGradingItem_2 base. GenerateColumnName_MailMerge_IfGrading builds
 * the header text from the same fourth-slot rubric fields.
 */
using Renvolin.Data;
using Renvolin.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvolin.DataProcessing.RubricItems
{
    class FeatureRequired4_ri : RubricGradingItem_2
    {
        internal delegate List<Feature> GetFeatures_Del(long idfile);
        //dependency injections
        GetFeatures_Del GetFeatures;
        /// <summary>
        /// Set to DBHelper.GetListOfFeaturesforAFile in the constructor. Assigning it swaps the
        /// lookup that GradeFile_IfGrading calls with the file id.
        /// </summary>
        internal GetFeatures_Del GetFeatures1
        {
            get { return GetFeatures; }
            set { GetFeatures = value; }
        }
        /// <summary>
        /// This is the constructor for the class being created
        /// </summary>
        public FeatureRequired4_ri()
        {
            //set here
            this.GetFeatures1 = DBHelper.GetListOfFeaturesforAFile;
            this.columnName_grades_file1 = "Count Required Feature4 Check";
            //rubic specific
            this.FilledOutRubricItemScores_IsGradingName = "GradingCheckForFeature4";
            this.FilledOutRubricItemScores_ScoreName = "FeatureRequired4Score";
            this.RubricItem_DoGradeName = "CheckForSpecificFeature4";
            this.RubricItem_PercentOrGrade = "CheckForSpecificFeature4PercentOfGrade";
        }
        //child class
        public override double GradeFile_IfGrading(FileAndStudentData bestMatchFile, RubricItemJoinFile ru)
        {
            var fe = GetFeatures1(bestMatchFile.IdFile);
            // An empty list returns 0 before any comparison, so even a rubric that asks for zero
            // features of the type scores 0 here.
            if (fe.Count == 0)
            {
                //no features found
                return 0;
            }
            //parse specific rubric item
            string requiredFeature = ru.CheckSpecificFeature4Name;
            // Null rubric values become 0 through Convert.ToInt32, and the equation type is then
            // cast to EquationTypes_e.
            int requiredCount = Convert.ToInt32(ru.CheckSpecificFeature4Number);
            int requiredComparison = Convert.ToInt32(ru.CheckSpecificFeature4EquationType);
            //parse solidworks features
            var fm = fe.Where((aa) => { return aa.Type == requiredFeature; }).Count();

            // fm is the number of features whose Type exactly equals the required name, using
            // case-sensitive string equality. It is compared as the left operand against the
            // required count.
            bool comparisonResult = GradeUsingEquation(fm, requiredCount, (EquationTypes_e)requiredComparison);

            if (comparisonResult)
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
            return string.Format("Grade for Number of '{0}' Features in file. {1}. [{2}% of File Grade](Number of {0} {3} {4})",ru.CheckSpecificFeature4Name, ru.Name,ru.CheckForSpecificFeature4PercentOfGrade,OutputFileUtility.EquationTypeToString(ru.CheckSpecificFeature4EquationType),ru.CheckSpecificFeature4Number);
        }
    }
}
