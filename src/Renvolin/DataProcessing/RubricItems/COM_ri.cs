/*
 * Grades a file's centre of mass one axis at a time against the rubric's X, Y and Z. The tolerance
 * is either a fixed range or a percent of the rubric value on that axis. GradeFile marks
 * GradingCOM, sets a score of 100 on the shared record for each passing axis, and returns either a
 * third of CenterOfMassPercentOfGrade per passing axis or an all-or-nothing share. It overrides
 * the column and grade writers so that it fills three cells in the order X, Y, Z. The header
 * writers and the grade writers must keep that same order.
 */
using Renvolin.Database;
using System;
using System.Collections.Generic;

namespace Renvolin.DataProcessing.RubricItems
{
    class COM_ri : RubricGradingItem
    {
        public COM_ri()
        {
            this.columnName_grades_file1 = "Center Of Mass";
            this.FilledOutRubricItemScores_IsGradingName = "GradingCOM";
            this.FilledOutRubricItemScores_ScoreName = "not USED";//is handled differently because of the 3 values to capture
            this.RubricItem_DoGradeName = "DoCompareCenterOfMass";
            this.RubricItem_PercentOrGrade = "UsePerecentErrorForCenterOfMass";
        }


        /// <summary>
        /// Scores each axis of the centre of mass on its own. An axis passes when the distance from
        /// the rubric value is at most the allowed error. The return is a share of
        /// CenterOfMassPercentOfGrade.
        /// </summary>
        public override double GradeFile(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores fRubric, double d1score = 0)
        {
            double returnValue = 0; //used for the grade of this rubric item
            if (Convert.ToBoolean(ru.DoCompareCenterOfMass))
            {
                fRubric.GradingCOM = true;
                double Com = Convert.ToDouble(ru.CenterOfMassPercentOfGrade);


                // Null rubric or file coordinates convert to 0, so a missing coordinate is graded
                // as the value 0 rather than skipped.
                double[] rubricVlaue = { Convert.ToDouble(ru.CenterOfMassX), Convert.ToDouble(ru.CenterOfMassY), Convert.ToDouble(ru.CenterOfMassZ) };
                double[] tryVlaue = { Convert.ToDouble(bestMatchFile.CenterOfMassX), Convert.ToDouble(bestMatchFile.CenterOfMassY), Convert.ToDouble(bestMatchFile.CenterOfMassZ) };
                double Count = 0;
                for (int i = 0; i < 3; i++)
                {
                    double ErrorAllow = 0;
                    if (Convert.ToBoolean(ru.UsePerecentErrorForCenterOfMass))
                    {
                        // Percent mode scales the tolerance by the rubric value on that axis. For
                        // example, 50 with 2% allows 1, but a rubric value of 0 allows 0, so only
                        // an exact match passes that axis.
                        ErrorAllow = Math.Abs(rubricVlaue[i] * Convert.ToDouble(ru.CenterOfMassPercentErrorAllowed) / 100);
                    }
                    else
                    {
                        ErrorAllow = Convert.ToDouble(ru.CenterOfMassRangeErrorAllowed);
                    }

                    // Equal to the tolerance passes, so a range error of 0 passes an exact match.
                    if (Math.Abs(rubricVlaue[i] - (tryVlaue[i])) <= ErrorAllow)
                    {
                        // Only a passing axis writes its score field here, chosen by the loop
                        // index.
                        Count += 1;

                        if (i == 0)
                            fRubric.centerOfMassXScore = 100;
                        else if (i == 1)
                            fRubric.centerOfMassYScore = 100;
                        else if (i == 2)
                            fRubric.centerOfMassZScore = 100;
                    }
                }
                // With partial credit each passing axis earns a third, so a share of 30 with two
                // passing axes returns 20. Without partial credit the full 30 is returned only
                // when all three axes pass, and anything less returns 0.
                if (Convert.ToBoolean(ru.CenterOfMassPartialCredit))
                {
                    returnValue = Com * Count / 3;
                }
                else
                {
                    if (Count == 3) returnValue = Com; else returnValue = 0;
                }
            }
            else
            {
                fRubric.GradingCOM = false;
            }

            return returnValue;
        }

        internal override void WriteGradeColumnName(OutputFileUtility o)
        {
            o.WriteCellMoveRight("Center of Mass X Check");
            o.WriteCellMoveRight("Center of Mass Y Check");
            o.WriteCellMoveRight("Center of Mass Z Check");
        }


        /// <summary>
        /// Writes three cells in every case, with NA when the item was not graded, so the columns
        /// stay lined up with the three headers from WriteGradeColumnName. Scores use the N1
        /// format, so 100 prints with one decimal place.
        /// </summary>
        internal override void WriteGrade(FilledOutRubricItemScores singleGradeFile, OutputFileUtility o)
        {
            if (singleGradeFile.GradingCOM)
            {
                o.WriteCellMoveRight(singleGradeFile.centerOfMassXScore.ToString("N1"));
                o.WriteCellMoveRight(singleGradeFile.centerOfMassYScore.ToString("N1"));
                o.WriteCellMoveRight(singleGradeFile.centerOfMassZScore.ToString("N1"));
            }
            else
            {
                o.WriteCellMoveRight("NA");
                o.WriteCellMoveRight("NA");
                o.WriteCellMoveRight("NA");
            }
        }

        /// <summary>
        /// Writes cells only under the same DoCompareCenterOfMass == 1 test as the mail merge
        /// header writer, so each score sits under its header. Values use the default ToString
        /// format instead of N1.
        /// </summary>
        internal override void WriteGrade_MailMerge(FilledOutRubricItemScores ff, RubricItemJoinFile ru, OutputFileUtility export)
        {
            if (ru.DoCompareCenterOfMass == 1)
            {
                export.WriteCellMoveRight(ff.centerOfMassXScore.ToString());
                export.WriteCellMoveRight(ff.centerOfMassYScore.ToString());
                export.WriteCellMoveRight(ff.centerOfMassZScore.ToString());
            }
        }

        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> returnString = new List<string>();
            if (ru.DoCompareCenterOfMass == 1)
            {
                // Each axis header shows a third of the grade share, so a share of 30 shows 10. If
                // the share is null, the division stays null and that part of the text is empty.
                string s = "Center of Mass Grade X of " + ru.Name + " score [" + (ru.CenterOfMassPercentOfGrade / 3) + "% of File Grade] (Correct value " + ru.CenterOfMassX + ") ";
                export.WriteCellMoveRight(s);
                returnString.Add(s);
                s = "Center of Mass Grade Y of " + ru.Name + " score [" + (ru.CenterOfMassPercentOfGrade / 3) + "% of File Grade] (Correct value " + ru.CenterOfMassY + ") ";
                export.WriteCellMoveRight(s);
                returnString.Add(s);
                s = "Center of Mass Grade Z of " + ru.Name + " score [" + (ru.CenterOfMassPercentOfGrade / 3) + "% of File Grade] (Correct value " + ru.CenterOfMassZ + ") ";
                export.WriteCellMoveRight(s);
                returnString.Add(s);
            }

            return returnString;


        }

        
    }
}
