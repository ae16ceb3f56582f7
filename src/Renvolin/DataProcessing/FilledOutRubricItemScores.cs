/*
 * Holds one graded pairing of a student file with a rubric item. The record carries the file's
 * total grade, its lateness, its path and the per-check scores and on/off flags that the grading
 * items fill in. GradeFile1 creates it empty and passes it by reference through every grading
 * item. The ids and the rubric item name are attached afterwards through SaveMetaData. Records
 * that GraderProcessor builds for rubric items with no matched file keep every score at its
 * default, so their fileGrade is 0.
 */
using System.Collections.Generic;
using Renvolin.Data;

namespace Renvolin.DataProcessing
{
    public class FilledOutRubricItemScores
    {
        internal long idStudentFile;
        internal long idRubricItem;
        internal string RubricItemName;
        internal double volumeScore;
        internal double materialScore;
        internal double shapeScore;
        internal double centerOfMassXScore;
        internal double centerOfMassYScore;
        internal double centerOfMassZScore;
        internal double fileGrade;
        internal string filePath;
        internal bool fileIsLate;
        internal int interferenceScore;

        internal bool GradingVolume;
        internal bool GradingMaterial;
        internal bool GradingShape;

        internal bool GradingSketches;
        internal int SketchesScore;
        internal string SketchesMessage="";
        internal bool GradingAssemInterference;

        internal bool GradingUnits;
        internal double UnitsScore;

        internal bool GradingCOM;

        internal bool GradingBodyCount;
        internal double BodyCountScore;

        internal bool GradingCheckForFeature1;
        internal double FeatureRequired1Score;

        internal bool GradingCheckForFeature2;
        internal double FeatureRequired2Score;

        internal bool GradingCheckForFeature3;
        internal double FeatureRequired3Score;

        internal bool GradingCheckForFeature4;
        internal double FeatureRequired4Score;

        internal bool GradingCheckForFeature5;
        internal double FeatureRequired5Score;

        internal bool GradingNumFeaturesCount;
        internal double NumFeaturesCountScore;

        internal bool GradingNumbDrawingAnnotations;
        internal bool GradingTimelimit;
        internal double TimelimitScore;

        /// <summary>
        /// The drawing match starts as null and -1 and keeps those values unless a grading step
        /// sets them.
        /// </summary>
        internal string DrawingMatch_FileName = null;
        internal long DrawingMatch_idFile = -1;
        internal int DrawingFileAnnotationCountScore; 

        internal bool GradingDrawingViewOrientationsAndType;
        internal double drwingViewOrientationAndTypeScore;
        internal List<long> incorrectDrawingRotations;
        internal List<long> incorrectDrawingViewTypes;

        /// <summary>
        /// The ids are set here, after grading, because GradeFile1 builds the record from the file
        /// and rubric data alone and never receives the rubric item id or the student file id.
        /// </summary>
        internal void SaveMetaData(long idRubricItemForMax, string name, long idStudentFileForMax)
        {
            idRubricItem = idRubricItemForMax;
            RubricItemName = name;
            idStudentFile = idStudentFileForMax;
        }
    }
}
