/*
 * Gives full marks when the file's volume is within a percentage tolerance of the rubric volume,
 * and nothing otherwise. GradeFile sets the fields directly, and the base write methods read them
 * back by reflection using the constructor's names.
 */
using System;
using System.Collections.Generic;

namespace Renvolin.DataProcessing.RubricItems
{
    using Renvolin.Database;
    using Renvolin.Data;
    using Renvolin.DataProcessing.StudentProcessing;
    using Renvolin.DataProcessing.EditorUI;

    class Volume_ri : RubricGradingItem
    {
        public Volume_ri()
        {
            columnName_grades_file1 = "Volume Check";

            FilledOutRubricItemScores_IsGradingName = "GradingVolume";
            FilledOutRubricItemScores_ScoreName = "volumeScore";
            RubricItem_DoGradeName = "DoCompareVolume";
            RubricItem_PercentOrGrade = "VolumePercentOfGrade";
        }

        public override double GradeFile(FileAndStudentData bestMatchFile, Renvolin.Database.RubricItemJoinFile ru, ref FilledOutRubricItemScores fRubric, double d1 = 0)
        {
            double re = 0;
            // Any nonzero value turns the check on; the header method tests for the value 1.
            if (Convert.ToBoolean(ru.DoCompareVolume))
            {
                fRubric.GradingVolume = true;
                // Example: an allowance of 2% of 500 gives 10, so 510 passes and 511 fails, and an
                // allowance of 0% passes an exact match.
                var errorToAlow = (ru.VolumeErrorAllowed / 100) * ru.Volume;
                var percentOfGrade = ru.VolumePercentOfGrade;
                // Inclusive bound, so a difference exactly equal to the allowance still passes.
                if (Math.Abs(Convert.ToDouble(bestMatchFile.Volume - ru.Volume)) <= errorToAlow)
                {
                    fRubric.volumeScore = 100;
                    // Returns the full percent; a volume outside the tolerance returns 0.
                    re = Convert.ToDouble(percentOfGrade);
                }
                else
                {
                    //don't give any score for volume
                    fRubric.volumeScore = 0;

                }
            }
            else
            {
                fRubric.GradingVolume = false;
            }
            return re;

        }

        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> re = new List<string>();
            if (ru.DoCompareVolume == 1)
            {
                // The header includes the rubric's target volume so that readers can see the
                // expected value.
                string columnName = "Volume Grade of " + ru.Name + " score [" + ru.VolumePercentOfGrade + "% of File Grade](Correct value " + ru.Volume + ")";

                export.WriteCellMoveRight(columnName);
                re.Add(columnName);
            }
            return re;
        }
    }
}
