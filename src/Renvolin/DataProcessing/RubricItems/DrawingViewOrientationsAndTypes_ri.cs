/*
 * Grades whether the drawing that uses a student's best-matching model contains the named view
 * rotations and the view types that a rubric item lists, and writes the matching report columns.
 * GradeFile decides whether grading applies. ActualGrading then finds the drawing, loads its views
 * through GetDrwViews and pools the found and required counts from GradeDrawingRotations and
 * GradeDrawingTypes into one 0–100 score, which it weights by the item's percent of grade. Both
 * helpers also store the codes they did not find on the filled-out rubric, and
 * GradingScoresifGrading later turns those codes into readable names for the exports. Each header
 * writer must emit the same number of cells, in the same order, as its grade writer: three per
 * item whenever they write anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Renvolin.Data;
using Renvolin.Database;
using Renvolin.DataProcessing.RubricItems;
using Console = System.Diagnostics.Debug;

namespace Renvolin.DataProcessing.RubricItems
{
    internal class DrawingViewOrientationsAndTypes_ri : RubricGradingItem_Drawing
    {
        /// <summary>
        /// Signature of the view source: takes a file id and returns the drawing views stored for
        /// that file.
        /// </summary>
        internal delegate List<DrawingView> GetDrawingViews_Del(long idfile);

        /// <summary>
        /// Source of drawing views read by ActualGrading. It defaults to the database helper and,
        /// being settable, can be replaced by any method with the same signature.
        /// </summary>
        internal GetDrawingViews_Del GetDrwViews
        {
            get;
            set;
        } = DBHelper.GetListOfDrawingViewForAFile;

        /// <summary>
        /// Sets the drawing lookup and the column, score-field and rubric-field names. Most of
        /// these strings match properties this class reads and writes, such as
        /// GradingDrawingViewOrientationsAndType, drwingViewOrientationAndTypeScore and
        /// CheckDrawingNamedViews.
        /// </summary>
        public DrawingViewOrientationsAndTypes_ri()
        {
            this.GetDrawing1 = DBHelper.GetDrawingThatUsesSWFile;

            this.columnName_grades_file1 = "Drawing View Orientations in Drawing Check";

            this.FilledOutRubricItemScores_IsGradingName = "GradingDrawingViewOrientationsAndType";
            this.FilledOutRubricItemScores_ScoreName = "drwingViewOrientationAndTypeScore";

            this.RubricItem_DoGradeName = "CheckDrawingNamedViews";
            this.RubricItem_PercentOrGrade = "DrawingNamedViewsPercentOfGrade";
        }


        /// <summary>
        /// Returns the weighted score for this item, or 0 when the item is off or lists nothing.
        /// Convert.ToBoolean lets any nonzero CheckDrawingNamedViews turn the item on. The grading
        /// flag is written on every path, and WriteGrade relies on it to choose between real cells
        /// and NA.
        /// </summary>
        public override double GradeFile(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, ref FilledOutRubricItemScores filled_rubric, double d1score = 0)
        {
            double ru_score = 0;

            bool doGrade_orientation_and_type = Convert.ToBoolean(ru.CheckDrawingNamedViews);

            if (doGrade_orientation_and_type)
            {
                // A null, empty or "0" list is no requirement, as in GradeDrawingRotations and
                // GradeDrawingTypes, so grading runs only when one list requires something.
                bool hasRequirments = !new[] { null, "", "0" }.Contains(ru.DrawingNamedViewsRequiredNames) || !new[] { null, "", "0" }.Contains(ru.DrawingViewTypesRequired);
                if (hasRequirments)
                {
                    filled_rubric.GradingDrawingViewOrientationsAndType = true;
                    ru_score = ActualGrading(bestMatchFile, ru, filled_rubric);
                }
                else
                {
                    filled_rubric.GradingDrawingViewOrientationsAndType = false;
                }
            }
            else
            {
                filled_rubric.GradingDrawingViewOrientationsAndType = false;
            }
            return ru_score;
        }

        /// <summary>
        /// Example with partial credit: finding 2 of 3 rotations and 1 of 2 types gives 3 of 5.
        /// That is a score of 60, and with DrawingNamedViewsPercentOfGrade 20 the return is 60 * 20
        /// / 100 = 12.
        /// </summary>
        private double ActualGrading(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, FilledOutRubricItemScores filled_rubric)
        {
            double _ru_score = 0;

            //Drawing file actual grading
            FileAndStudentData drawingFile = GetDrawingFile(filled_rubric, bestMatchFile.IdFile);
            // Without a drawing the item earns 0, and neither the view score nor the incorrect
            // lists are written here.
            if (drawingFile == null)
            {
                _ru_score = 0;
            }
            else
            {
                var percentOfGrade = Convert.ToDouble(ru.DrawingNamedViewsPercentOfGrade);

                // The views are fetched once, and both graders read this same list.
                var drawingViewsInFile = GetDrwViews(drawingFile.IdFile);

                (int views_correct_rotation_found, int views_to_find_rotation) = GradeDrawingRotations(drawingViewsInFile, ru, filled_rubric);
                (int views_correct_type_found, int views_to_find_type) = GradeDrawingTypes(drawingViewsInFile, ru, filled_rubric);

                // Rotations and types are pooled, so each required entry weighs the same whichever
                // list it came from.
                var potentialViews = views_to_find_rotation + views_to_find_type;
                var foundViews = views_correct_rotation_found + views_correct_type_found;

                double score = 0;
                // Only the value 1 turns on partial credit; any other value grades all or nothing.
                if (ru.DrawingNamedViewsUsePartialCredit == 1)
                {
                    // GradeFile grades only when a list requires something, so potentialViews is
                    // at least 1 here.
                    score = ((100.0) * foundViews) / potentialViews;
                }
                else
                {
                    // Without partial credit it is all or nothing.
                    if (potentialViews == foundViews)
                    {
                        // Example: finding 4 of 5 required entries scores 0 on this path but 80
                        // with partial credit.
                        score = 100;
                    }
                }

                //Set the score
                filled_rubric.drwingViewOrientationAndTypeScore = score;

                // The return is the share of the file grade: a stored score of 100 with a percent
                // of 15 returns 15.
                _ru_score = (score * percentOfGrade) / 100.0;
            }

            return _ru_score;
        }

        /// <summary>
        /// Checks each required view type against the drawing. A null, empty or "0" list returns
        /// (0, 0), so it adds nothing to the pool. Otherwise each comma-separated entry adds one to
        /// viewsToFind, duplicates included. An entry that is not an integer, such as the empty
        /// piece after a trailing comma, makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        private (int viewsFoundWithCorrectNamedView, int viewsToFind) GradeDrawingTypes(List<DrawingView> drawingViewsInFile, RubricItemJoinFile ru, FilledOutRubricItemScores filled_rubric)
        {
            if (ru.DrawingViewTypesRequired == null || ru.DrawingViewTypesRequired == "0" || ru.DrawingViewTypesRequired == "")
            {
                return (0, 0);
            }
            else
            {
                var requiredTypes = ru.DrawingViewTypesRequired.Split(',');

                int viewsFoundWithCorrectNamedView = 0;

                List<long> incorrect_drawingTypes = new List<long>();

                foreach (var type in requiredTypes)
                {
                    // Convert.ToInt32 accepts surrounding spaces, so "3, 4" parses as 3 and 4.
                    long typeofview_required = Convert.ToInt32(type);

                    // The count of views of this type is compared with 0 using the greaterThan
                    // equation type. A passing entry adds one found; a failing one is kept by its
                    // code for the report.
                    var numberOfViewWithRotationFound = drawingViewsInFile.Where(x => x.type_view == typeofview_required).Count();
                    //Grade
                    if (GradeUsingEquation(numberOfViewWithRotationFound, 0, EquationTypes_e.greaterThan))
                    {
                        viewsFoundWithCorrectNamedView = viewsFoundWithCorrectNamedView + 1;
                    }
                    else
                    {
                        incorrect_drawingTypes.Add(typeofview_required);
                    }
                }
                //Set incorrect...
                filled_rubric.incorrectDrawingViewTypes = incorrect_drawingTypes;

                // This is the number of entries, not of distinct types, so a code listed twice is
                // required twice.
                var viewsToFind = requiredTypes.Length;

                return (viewsFoundWithCorrectNamedView, viewsToFind);
            }
        }

        /// <summary>
        /// Works like GradeDrawingTypes but matches namedRotation. Only views whose type_view is 7
        /// or 4 are considered, so a view of any other type never satisfies a rotation.
        /// </summary>
        private (int viewsFoundWithCorrectName, int viewsToFind) GradeDrawingRotations(List<DrawingView> drawingViewsInFile, RubricItemJoinFile ru, FilledOutRubricItemScores filled_rubric)
        {
            if (ru.DrawingNamedViewsRequiredNames == null || ru.DrawingNamedViewsRequiredNames == "0" || ru.DrawingNamedViewsRequiredNames == "")
            {
                return (0, 0);
            }
            else
            {
                var requiredViewRotations = ru.DrawingNamedViewsRequiredNames.Split(',');

                // Reassigning the parameter builds a new list, so the caller's list stays whole
                // for the type check.
                drawingViewsInFile = drawingViewsInFile.Where(x => x.type_view == 7 || x.type_view == 4).ToList();

                int viewsFoundWithCorrectName = 0;

                List<long> incorrect_drawingRotations = new List<long>();

                foreach (var rotation in requiredViewRotations)
                {
                    long requiredRotation = Convert.ToInt32(rotation);
                    var numberOfViewWithRotationFound = drawingViewsInFile.Where(x => x.namedRotation == requiredRotation).Count();
                    //Grade
                    if (GradeUsingEquation(numberOfViewWithRotationFound, 0, EquationTypes_e.greaterThan))
                    {
                        viewsFoundWithCorrectName = viewsFoundWithCorrectName + 1;
                    }
                    else
                    {
                        // Missing rotations are kept as codes; GradingScoresifGrading converts
                        // them to names only when a report is written.
                        incorrect_drawingRotations.Add(requiredRotation);
                    }
                }
                //Set incorrect...
                filled_rubric.incorrectDrawingRotations = incorrect_drawingRotations;

                var viewsToFind = requiredViewRotations.Length;

                return (viewsFoundWithCorrectName, viewsToFind);
            }
        }

        /// <summary>
        /// Writes and returns the mail-merge headers for this item: the score column, then the
        /// drawing file column, then the incorrect-views column. It writes none when
        /// CheckDrawingNamedViews is not exactly 1, which matches the test in WriteGrade_MailMerge.
        /// </summary>
        public override List<string> WriteGradeColumnName_MailMerge(RubricItemJoinFile ru, OutputFileUtility export)
        {
            List<string> names = new List<string>();

            if (ru.CheckDrawingNamedViews == 1)
            {
                string drwNameString = "Drawing View Types in Drawing File Referencing '{0}'. [{1}% of File Grade](Required View Types: {2})";

                List<string> rotations = new List<string>();

                // "0" means no requirement, as in the grading path, so it is not shown as a name.
                if (ru.DrawingNamedViewsRequiredNames != null && ru.DrawingNamedViewsRequiredNames != string.Empty && ru.DrawingNamedViewsRequiredNames != "0")
                {
                    string[] rotationsAndTypes = DrwRotationsIntString_ToHumanString(ru.DrawingNamedViewsRequiredNames);
                    rotations.AddRange(rotationsAndTypes);
                }
                if (ru.DrawingViewTypesRequired != null && ru.DrawingViewTypesRequired != string.Empty && ru.DrawingViewTypesRequired != "0")
                {
                    string[] rotationsAndTypes = GwTypesIntString_ToHumanString(ru.DrawingViewTypesRequired);
                    rotations.AddRange(rotationsAndTypes);
                }
                // The bracketed list shows the rotation names first, then the type names,
                // separated by "; ".
                string rotationasAndTypsString = string.Join("; ", rotations);

                string colNAme = string.Format(drwNameString, ru.Name, ru.DrawingNamedViewsPercentOfGrade, rotationasAndTypsString);

                export.WriteCellMoveRight(colNAme);

                names.Add(colNAme);

                string colNAme1 = $"Drawing file used for Grading View Types";

                export.WriteCellMoveRight(colNAme1);

                names.Add(colNAme1);

                string colNAme2 = "Incorrect Drawing View Types";

                export.WriteCellMoveRight(colNAme2);

                names.Add(colNAme2);
            }

            return names;
        }

        /// <summary>
        /// Parses each comma-separated code and maps it through gwDrawingView to its display name,
        /// keeping order and duplicates. A non-integer entry makes Convert.ToInt32 throw.
        /// </summary>
        private string[] GwTypesIntString_ToHumanString(string drawingViewTypesRequired)
        {
            return drawingViewTypesRequired
                .Split(',')
                .Select(x => (long)Convert.ToInt32(x))
                .ToArray()
                .Select(x => gwDrawingView.ConvertDrawingViewTypeToString(x))
                .ToArray();
        }

        /// <summary>
        /// Same as GwTypesIntString_ToHumanString, but it maps named-rotation codes.
        /// </summary>
        private string[] DrwRotationsIntString_ToHumanString(string commanSeperatedInts)
        {
            return commanSeperatedInts
                .Split(',')
                .Select(x => (long)Convert.ToInt32(x))
                .ToArray()
                .Select(x => gwDrawingView.ConvertNamedRotationToString(x))
                .ToArray();
        }

        /// <summary>
        /// Writes the three cells under the same condition as the headers, so each row stays
        /// aligned with its columns; when the item is off it writes nothing.
        /// </summary>
        internal override void WriteGrade_MailMerge(FilledOutRubricItemScores ff, RubricItemJoinFile ru, OutputFileUtility export)
        {
            if (ru.CheckDrawingNamedViews == 1)
            {
                var scores = GradingScoresifGrading(ff, export);
                foreach (var score in scores)
                {
                    export.WriteCellMoveRight(score);
                }
            }
        }

        //! Used in export for Interesting Findings
        internal override void WriteGradeColumnName(OutputFileUtility o)
        {
            o.WriteCellMoveRight($"Drawing View Types Check Using Drawing File Referencing Rubric Item.");
            o.WriteCellMoveRight($"Drawing File Used For Drawing View Types");
            o.WriteCellMoveRight($"Incorrect Drawing View Types");
        }

        //! Used in export for Interesting Findings
        internal List<string> GradingScoresifGrading(FilledOutRubricItemScores ff, OutputFileUtility export)
        {
            // The cells follow header order: the score with one decimal (66.666 shows as 66.7,
            // formatted with the current culture), the drawing file name, and then the missing
            // entries.
            List<string> scores = new List<string> {
                    ff.drwingViewOrientationAndTypeScore.ToString("N1"),
                    ff.DrawingMatch_FileName,
                    };
            //Missing or extra views
            List<string> missing_extra = new List<string>();
            // Null lists are skipped and add nothing; missing rotations are listed before missing
            // types, joined by "; ".
            if (ff.incorrectDrawingRotations != null)
            {
                var namedRots = (ff.incorrectDrawingRotations.Select(x => gwDrawingView.ConvertNamedRotationToString(x)).ToArray());
                missing_extra.AddRange(namedRots);
            }
            if (ff.incorrectDrawingViewTypes != null)
            {
                var views = (ff.incorrectDrawingViewTypes.Select(x => gwDrawingView.ConvertDrawingViewTypeToString(x)).ToArray());
                missing_extra.AddRange(views);
            }
            string missingExtraViews = (string.Join("; ", missing_extra));
            scores.Add(missingExtraViews);
            return scores;
        }

        /// <summary>
        /// Findings-export row, aligned with WriteGradeColumnName. It writes the three computed
        /// cells when GradeFile set the grading flag, and three NA cells otherwise.
        /// </summary>
        internal override void WriteGrade(FilledOutRubricItemScores ff, OutputFileUtility export)
        {
            var gradeDrwView = ff.GradingDrawingViewOrientationsAndType;
            if (gradeDrwView == true)
            {
                var scores = GradingScoresifGrading(ff, export);
                foreach (var score in scores)
                {
                    export.WriteCellMoveRight(score);
                }
            }
            else
            {
                //Fill in NAs
                for (int i = 0; i < 3; i++)
                {
                    export.WriteCellMoveRight("NA");
                }
            }
        }
    }
}
