/*
 * Scores a file 100 when its editing time is within the rubric's minute limit and 0 when it goes
 * over. The grade share and the on/off check are left to the RubricGradingItem_2 base.
 */
using Renvolin.Database;

namespace Renvolin.DataProcessing.RubricItems
{
    class Timelimit_ri : RubricGradingItem_2
    {
        const string mail_merge_format = "Grade for Time Spent Editing File. {0}. [{1}% of File Grade] (Max Number of Minutes Allowed is {2})";
        public Timelimit_ri()
        {
            this.FilledOutRubricItemScores_IsGradingName = "GradingTimelimit";
            this.FilledOutRubricItemScores_ScoreName = "TimelimitScore";
            this.RubricItem_DoGradeName = "CheckTimelimit";
            this.RubricItem_PercentOrGrade = "TimelimitPercentOfGrade";
            this.columnName_grades_file1 = "Time Limit Check";
        }

        public override double GradeFile_IfGrading(FileAndStudentData bestMatchFile, RubricItemJoinFile ru)
        {
            // The whole editing time in minutes. TimelimitSpanMinutes must have a value or .Value
            // throws.
            if (bestMatchFile.EditingTime.TotalMinutes > (int)ru.TimelimitSpanMinutes.Value)
            { return 0; }
            else
            {
                // Reached when the time is at or under the limit: 30 minutes against a limit of 30
                // passes, but 30.5 fails because TotalMinutes keeps fractions.
                return 100;
            }
        }
        internal override string GenerateColumnName_MailMerge_IfGrading(RubricItemJoinFile ru, double percentOfGrade)
        {
            // The share shown in the header comes from the percentOfGrade argument rather than
            // from a rubric field.
            return string.Format(mail_merge_format, ru.Name, percentOfGrade, ru.TimelimitSpanMinutes);
        }

    }
}
