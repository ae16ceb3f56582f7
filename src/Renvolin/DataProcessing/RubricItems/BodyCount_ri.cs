/*
 * Grades a file by its solid body count. When the rubric turns the check on, the file's body count
 * is compared with the rubric's target using the rubric's equation type, and a match earns the
 * rubric's body-check share of the file grade. GradeFile records GradingBodyCount and a
 * BodyCountScore of 0 or 100 on the shared score record. WriteGradeColumnName_MailMerge writes a
 * header that describes the comparison, under the same on/off flag.
 */
using Renvolin.Data;
using Renvolin.Database;
using System;
using System.Collections.Generic;

namespace Renvolin.DataProcessing.RubricItems
{
    class BodyCount_ri : RubricGradingItem
    {
        public BodyCount_ri()
        {
            this.columnName_grades_file1 = "Solid Body Count Check";
            this.FilledOutRubricItemScores_IsGradingName = "GradingBodyCount";
            this.FilledOutRubricItemScores_ScoreName = "BodyCountScore";
            this.RubricItem_DoGradeName = "CheckNumberOfBodies";
            this.RubricItem_PercentOrGrade = "BodyCheckPercentOfGrade";
        }


        public override double GradeFile(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores localFilledOutRubricScores, double d1score = 0)
        {

            if (Convert.ToBoolean(ru.CheckNumberOfBodies))
            {
                localFilledOutRubricScores.GradingBodyCount = true;
                double? bodyCheckPercentOfGrade = ru.BodyCheckPercentOfGrade;


                // Starts as a failure, so a file or rubric with no body count scores 0 instead of
                // throwing.
                bool r = false;
                if (bestMatchFile.NumberOfBodies.HasValue && ru.BodyCheckBodyNumber.HasValue)
                {
                    int tru = (int)bestMatchFile.NumberOfBodies.Value;
                    int ass = (int)ru.BodyCheckBodyNumber.Value;
                    // Both counts are cast to int before they are compared, with the file's count
                    // as the left operand. BodyEquationType is read with .Value, so it must be set
                    // whenever both counts are present.
                    r = GradeUsingEquation(tru,ass,(EquationTypes_e)ru.BodyEquationType.Value);
                }

                if (r)
                {
                    localFilledOutRubricScores.BodyCountScore = 100;
                    return Convert.ToDouble(bodyCheckPercentOfGrade);
                }
                else
                {
                    localFilledOutRubricScores.BodyCountScore = 0;
                    return 0;
                }

            }
            else
            { localFilledOutRubricScores.GradingBodyCount = false; return 0; }
        }
        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> returnString = new List<string>();
            if (ru.CheckNumberOfBodies == 1)
            {
                string s = "Number Of Solid Bodies Grade for " + ru.Name + " [" + ru.BodyCheckPercentOfGrade + "% of File Grade](Number of Solid Bodies " + OutputFileUtility.EquationTypeToString(ru.BodyEquationType) + " " + ru.BodyCheckBodyNumber + ")";
                export.WriteCellMoveRight(s);
                returnString.Add(s);
            }

            return returnString;
        }

        
    }
}
