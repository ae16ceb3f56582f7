/*
 * Checks that every sketch in a student file is fully defined, with an all-or-nothing score.
 * Grading loads the file's features from the database, and any sketch flagged as a problem sets
 * the score to 0 and adds a message naming it. This item writes two cells per row, the score and
 * the problem list, so it overrides every write method so that the headers and values line up.
 */
namespace Renvolin.DataProcessing.RubricItems
{
    using Renvolin.Database;
    using Renvolin.Data;
    using Renvolin.DataProcessing.StudentProcessing;
    using Renvolin.DataProcessing.EditorUI;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    class SketchFullyDefined_ri : RubricGradingItem
    {
        public SketchFullyDefined_ri()
        {
            columnName_grades_file1 = "Fully Defined Sketches Check";

            FilledOutRubricItemScores_IsGradingName = "GradingSketches";
            FilledOutRubricItemScores_ScoreName = "SketchesScore";
            RubricItem_DoGradeName = "CheckFullyDefinedSketches";
            RubricItem_PercentOrGrade = "FullyDefinedSketchPercentOfGrade";
        }

        public override double GradeFile(FileAndStudentData bestMatchFile, Renvolin.Database.RubricItemJoinFile ru, ref FilledOutRubricItemScores localFilledOutRubricScores, double d1score = 0)
        {
            double re = 0d;
            // Only the value 1 turns this check on.
            if (ru.CheckFullyDefinedSketches == 1)
            {
                localFilledOutRubricScores.GradingSketches = true;

                var percentOfGrade = Convert.ToDouble(ru.FullyDefinedSketchPercentOfGrade) / 100;
                var stb = new StringBuilder();

                var feats = DBHelper.GetListOfFeaturesforAFile(bestMatchFile.IdFile);

                // A file with no feature data scores 0 and gets an explanatory message, instead of
                // passing by default.
                if (feats.Count == 0)
                {
                    stb.Append("No feature data exists for this file");
                    re = 0;
                    localFilledOutRubricScores.SketchesScore = 0;
                    localFilledOutRubricScores.SketchesMessage = stb.ToString();
                    return re;
                }


                int correctValue = 100;//100% default
                // A FullDefined value of 0 passes; any value other than 0 or 3 counts as a
                // problem.
                var problemfeatures = feats
                    .Where(aa => aa.FullDefined != 0)
                    .Where(aa => aa.FullDefined != 3)//these are 3d sketches in assemblies, and are never fully defined
                    .ToList();

                if (problemfeatures.Count > 0)
                {
                    correctValue = 0;
                    foreach (var prob in problemfeatures)
                    {
                        var a = OutputFileUtility.GenerateNotFullyDefinedSketchMessage(prob);
                        stb.Append(a);
                    }

                }

                // Example: with a percent of 20, no problems return 20 (100 × 0.2), and a single
                // problem returns 0.
                re = correctValue * percentOfGrade;
                localFilledOutRubricScores.SketchesScore = correctValue;
                localFilledOutRubricScores.SketchesMessage = stb.ToString();
            }
            else
            {
                localFilledOutRubricScores.GradingSketches = false;
            }
            return re;
        }

        #region excel
        /// <summary>
        /// Always writes two cells, with an empty message when the check is off, to match the two
        /// headers.
        /// </summary>
        internal override void WriteGrade(FilledOutRubricItemScores singleGradeFile, OutputFileUtility o)
        {
            if (singleGradeFile.GradingSketches)
            {
                o.WriteCellMoveRight(singleGradeFile.SketchesScore.ToString("N1"));
                o.WriteCellMoveRight(singleGradeFile.SketchesMessage);
            }
            else
            {
                o.WriteCellMoveRight("NA");
                o.WriteCellMoveRight("");
            }
        }

        internal override void WriteGradeColumnName(OutputFileUtility o)
        {
            o.WriteCellMoveRight(columnName_grades_file1);
            o.WriteCellMoveRight("Under Defined Sketches");
        }
        /// <summary>
        /// Writes the score with two decimals; the check is tested on the rubric flag, not on
        /// GradingSketches.
        /// </summary>
        internal override void WriteGrade_MailMerge(FilledOutRubricItemScores ff, Renvolin.Database.RubricItemJoinFile ru, OutputFileUtility export)
        {
            if (ru.CheckFullyDefinedSketches == 1)
            {
                export.WriteCellMoveRight(ff.SketchesScore.ToString("N2"));
                export.WriteCellMoveRight(ff.SketchesMessage);
            }
        }

        /// <summary>
        /// Two headers, one for the score and one for the problem list, matching the two cells
        /// written per row.
        /// </summary>
        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> re = new List<string>();
            if (ru.CheckFullyDefinedSketches == 1)
            {
                var columnName = "Fully Defined Sketches Grade of" + ru.Name + " score [" + ru.FullyDefinedSketchPercentOfGrade + "% of File Grade] (Correct value 100) ";
                export.WriteCellMoveRight(columnName);
                re.Add(columnName);

                columnName = "List of Problem Sketches for " + ru.Name;

                export.WriteCellMoveRight(columnName);
                re.Add(columnName);
            }
            return re;
        }
        #endregion
    }
}
