/*
 * Gives full marks when the file's units are exactly the rubric's units, and nothing otherwise.
 * GradeFile sets the score fields directly, and the base WriteGrade reads them by reflection using
 * the constructor's names.
 */
using System;
using System.Collections.Generic;

namespace Renvolin.DataProcessing.RubricItems
{
    using Renvolin.Database;
    using Renvolin.Data;
    using Renvolin.DataProcessing.StudentProcessing;
    using Renvolin.DataProcessing.EditorUI;

    class Units_ri : RubricGradingItem
    {
        public Units_ri()
        {
            columnName_grades_file1 = "Units Check";

            FilledOutRubricItemScores_IsGradingName = "GradingUnits";
            FilledOutRubricItemScores_ScoreName = "UnitsScore";
            RubricItem_DoGradeName = "CheckUnits";
            RubricItem_PercentOrGrade = "UnitCheckPercentOfGrade";
        }

        public override double GradeFile(FileAndStudentData bestMatchFile, Renvolin.Database.RubricItemJoinFile ru, ref FilledOutRubricItemScores localFilledOutRubricScores, double d1 = 0)
        {
            double re = 0d;
            // Any nonzero value turns the check on, while the mail-merge header below is written
            // only for the value 1.
            if (Convert.ToBoolean(ru.CheckUnits))
            {
                localFilledOutRubricScores.GradingUnits = true;
                var percentOfGrade = Convert.ToDouble(ru.UnitCheckPercentOfGrade);
                // Exact equality; there is no partial credit for wrong units.
                if (bestMatchFile.Units == ru.Units)
                {
                    localFilledOutRubricScores.UnitsScore = 100;
                    // Returns the percent unscaled, which is the same as 100 × percent / 100.
                    re = Convert.ToDouble(percentOfGrade);
                }
                else
                {
                    //don't give any score for units
                    localFilledOutRubricScores.UnitsScore = 0;
                }
            }
            else
            {
                localFilledOutRubricScores.GradingUnits = false;
            }
            return re;
        }

        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> re = new List<string>();
            if (ru.CheckUnits == 1)
            {
                // The expected units are shown in the header through
                // OutputFileUtility.ConvertUnitsToString.
                string columnName = "Units Grade of " + ru.Name + " score [" + ru.UnitCheckPercentOfGrade + "% of File Grade](Correct units are " + OutputFileUtility.ConvertUnitsToString(ru.Units) + ")";
                export.WriteCellMoveRight(columnName);
                re.Add(columnName);
            }


            return re;
        }
    }
}
