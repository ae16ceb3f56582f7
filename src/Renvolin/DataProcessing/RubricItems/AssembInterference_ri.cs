/*
 * Grades whether a student's assembly file is free of interference. When the rubric turns the
 * check on, a file with no interference records a score of 100 and earns the rubric's full share
 * of the file grade, and any other file records 0. GradeFile fills the shared
 * FilledOutRubricItemScores record passed by ref and returns the grade share.
 * WriteGradeColumnName_MailMerge writes its header cell only under the same on/off flag, so the
 * headers and the grade cells stay in step.
 */
using Renvolin.Database;
using System;
using System.Collections.Generic;

namespace Renvolin.DataProcessing.RubricItems
{
    class AssembInterference_ri : RubricGradingItem
    {
        public AssembInterference_ri()
        {
            // Each string names a property this class reads or writes: the column label, the two
            // fields filled on FilledOutRubricItemScores, and the rubric's on/off flag and grade
            // share.
            this.columnName_grades_file1 = "Assembly Interference Check";
            this.FilledOutRubricItemScores_IsGradingName = "GradingAssemInterference";
            this.FilledOutRubricItemScores_ScoreName = "interferenceScore";
            this.RubricItem_DoGradeName = "DoCheckForInterference";
            this.RubricItem_PercentOrGrade = "CheckForInterferencePercentOfGrade";
        }


        public override double GradeFile(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores localFilledOutRubricScores, double d1 = 0)
        {
            double returnValue = 0; //used for the grade of this rubric item
            if (Convert.ToBoolean(ru.DoCheckForInterference))
            {
                localFilledOutRubricScores.GradingAssemInterference = true;
                double? rubricPercentOfGrade = ru.CheckForInterferencePercentOfGrade;
                // Only a HasInterference of exactly 0 passes, and any other value scores 0. A null
                // CheckForInterferencePercentOfGrade converts to 0, so a passing file can still
                // add nothing to the grade.
                if (bestMatchFile.HasInterference == 0)
                {
                    localFilledOutRubricScores.interferenceScore = 100;
                    returnValue = Convert.ToDouble(rubricPercentOfGrade);

                }
                else
                {
                    localFilledOutRubricScores.interferenceScore = 0;
                }
            }
            else
            {
                //don't do anything, because nothing needs to change about this file
                localFilledOutRubricScores.GradingAssemInterference = false;
            }

            return returnValue;
        }

        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> returnString = new List<string>();

            if (ru.DoCheckForInterference == 1)
            {
                string s = "Assembly Interference Grade of" + ru.Name + " score [" + ru.CheckForInterferencePercentOfGrade + "% of File Grade] (Correct value 100) ";
                export.WriteCellMoveRight(s);
                returnString.Add(s);
            }
            return returnString;
        }



        
    }
}
