/*
 * Grades whether the student's model uses the expected material by comparing its density with the
 * rubric's, and writes a mail-merge header that names that density. GradeFile returns the whole
 * MaterialPercentOfGrade when the two densities agree within 0.001 and 0 otherwise. It also
 * records a 100 or 0 material score and the grading flag on the filled-out rubric.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using Renvolin.Data;
using Renvolin.Database;
using Console = System.Diagnostics.Debug;
namespace Renvolin.DataProcessing.RubricItems
{
    internal class Material_ri : RubricGradingItem
    {
        public Material_ri()
        {
            this.columnName_grades_file1 = "Material Check";

            this.FilledOutRubricItemScores_IsGradingName = "GradingMaterial";
            this.FilledOutRubricItemScores_ScoreName = "materialScore";

            this.RubricItem_DoGradeName = "DoCompareMaterial";
            this.RubricItem_PercentOrGrade = "MaterialPercentOfGrade";

        }

        /// <summary>
        /// Any nonzero DoCompareMaterial turns grading on, through Convert.ToBoolean.
        /// </summary>
        public override double GradeFile(FileAndStudentData bestMatchFile,
                                                              RubricItemJoinFile ru,
                                                              ref FilledOutRubricItemScores fRubric,
                                                              double d1 = 0.0)
        {
            double ru_score = 0;
            if (Convert.ToBoolean(ru.DoCompareMaterial))
            {
                fRubric.GradingMaterial = true;
                var percentOfGrade = ru.MaterialPercentOfGrade;
                double densityDiff = Math.Abs(Convert.ToDouble(bestMatchFile.Density - ru.Density));
                // The tolerance is absolute: a rubric density of 7.85 and a model density of
                // 7.8505 differ by 0.0005 and pass, while 7.852 differs by 0.002 and fails.
                if (densityDiff < 0.001)
                {
                    fRubric.materialScore = 100;
                    ru_score = Convert.ToDouble(percentOfGrade);
                }
                else
                {
                    fRubric.materialScore = 0;
                }
            }
            else
            {
                fRubric.GradingMaterial = false;
            }
            return ru_score;
        }

        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> names = new List<string>();

            // Here only the value 1 writes a header, while GradeFile accepts any nonzero value.
            if (ru.DoCompareMaterial == 1)
            {
                string nameString = "Correct Material Grade of " + ru.Name + " score [" + ru.MaterialPercentOfGrade + "% of File Grade] (Correct density value " + ru.Density + ")";
                export.WriteCellMoveRight(nameString);
                names.Add(nameString);
            }

            return names;
        }


    }
}
