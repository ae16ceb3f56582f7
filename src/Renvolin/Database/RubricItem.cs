/*
 * Entity for one rubric item of an assignment, tied to one reference file through File_Id and
 * Assignment_Id and their navigation properties. Most settings come in groups: a nullable long
 * switch for a check, its percent of the grade, and for counted checks an equation type and a
 * target number. Histogram fields sit beside these groups. The constructor starts the link
 * collection empty and Clone gives a shallow copy.
 */
using System;
using System.Collections.Generic;

namespace Renvolin.Database
{
    public class RubricItem
    {
        public RubricItem()
        {
            // Starting the collection empty lets code enumerate or add per-student data for a new
            // item without a null check.
            StudentFile_has_RubricItemData = new HashSet<StudentFile_has_RubricItemData>();
        }

        public long IdRubricItem { get; set; }
        public DateTime? DateCreated { get; set; }
        /// <summary>
        /// File_Id and Assignment_Id hold the keys of the File and Assignment navigation properties
        /// below; nothing in this class keeps each id and its object in step when one of them
        /// changes.
        /// </summary>
        public long File_Id { get; set; }
        public string Name { get; set; }
        public long? PercentOfTotalGrade { get; set; }
        public long Assignment_Id { get; set; }
        /// <summary>
        /// Switches such as isActive and ruDefault are nullable longs, not bools, so null is a
        /// third state beside zero and nonzero, and readers have to handle it.
        /// </summary>
        public long? isActive { get; set; }
        public long? ruDefault { get; set; }
        public long? UseCustomProperties { get; set; }
        /// <summary>
        /// The histogram is kept as raw bytes; this class neither reads it nor checks it against
        /// NumBins, BinSize or NumPoints.
        /// </summary>
        public Byte[] Histogram { get; set; }
        public long? NumBins { get; set; }
        public double? BinSize { get; set; }
        public long? NumPoints { get; set; }
        public long? PhaseShift { get; set; }
        public double? EstimatedAccuracyD1scores { get; set; }
        public long? UpperBoundOnD1RawScores { get; set; }
        public long? DoCompareVolume { get; set; }
        public double? VolumeErrorAllowed { get; set; }
        public double? VolumePercentOfGrade { get; set; }
        public long? DoCompareMaterial { get; set; }
        public double? MaterialPercentOfGrade { get; set; }
        public long? DoCompareShape { get; set; }
        public long? UsePartialCredit { get; set; }
        public double? ShapePercentOfGrade { get; set; }
        public long? DoCompareCenterOfMass { get; set; }
        public double? CenterOfMassPercentOfGrade { get; set; }
        public long? CenterOfMassPartialCredit { get; set; }
        public long? UsePerecentErrorForCenterOfMass { get; set; }
        public long? UseRangeErrorForCenterOfMass { get; set; }
        public double? CenterOfMassPercentErrorAllowed { get; set; }
        public double? CenterOfMassRangeErrorAllowed { get; set; }
        public long? CheckFullyDefinedSketches { get; set; }
        public double? FullyDefinedSketchPercentOfGrade { get; set; }
        public long? DoCheckForInterference { get; set; }
        public double? CheckForInterferencePercentOfGrade { get; set; }
        /// <summary>
        /// Unlike the other settings, this sensitivity is not nullable, so a new item starts at 0
        /// rather than null.
        /// </summary>
        public long GeometricSimilaritySensitivity { get; set; }
        public long? CheckUnits { get; set; }
        public long? UnitCheckPercentOfGrade { get; set; }
        public long? CheckNumberOfBodies { get; set; }
        public long? BodyEquationType { get; set; }
        public long? BodyCheckPercentOfGrade { get; set; }
        public long? BodyCheckBodyNumber { get; set; }
        public long? CheckNumberOfFeatures { get; set; }
        public long? NumFeatureEquationType { get; set; }
        public long? NumFeatureNumber { get; set; }
        public long? NumFeaturesPercentOfGrade { get; set; }
        public long? CheckForFixedSketchConstraint { get; set; }
        public long? FixedSketchConstraintPercentOfGrade { get; set; }
        public long? CheckNumRelationsPerSketch { get; set; }
        public long? NumRelationsPerSketchPercentOfGrade { get; set; }
        public long? NumRelationsPerSketchEquationType { get; set; }
        public long? NumRelationsPerSketchNumber { get; set; }
        /// <summary>
        /// The five specific-feature checks repeat the same five properties under numbered names; a
        /// sixth would need new properties here and matching ones in RubricItemJoinFile, which
        /// carries these settings to and from JSON.
        /// </summary>
        public long? CheckForSpecificFeature1 { get; set; }
        public long? CheckForSpecificFeature1PercentOfGrade { get; set; }
        public string CheckSpecificFeature1Name { get; set; }
        public long? CheckSpecificFeature1EquationType { get; set; }
        public long? CheckSpecificFeature1Number { get; set; }
        public long? CheckForSpecificFeature2 { get; set; }
        public long? CheckForSpecificFeature2PercentOfGrade { get; set; }
        public string CheckSpecificFeature2Name { get; set; }
        public long? CheckSpecificFeature2EquationType { get; set; }
        public long? CheckSpecificFeature2Number { get; set; }
        public long? CheckForSpecificFeature3 { get; set; }
        public long? CheckForSpecificFeature3PercentOfGrade { get; set; }
        public string CheckSpecificFeature3Name { get; set; }
        public long? CheckSpecificFeature3EquationType { get; set; }
        public long? CheckSpecificFeature3Number { get; set; }
        public long? CheckForSpecificFeature4 { get; set; }
        public long? CheckForSpecificFeature4PercentOfGrade { get; set; }
        public string CheckSpecificFeature4Name { get; set; }
        public long? CheckSpecificFeature4EquationType { get; set; }
        public long? CheckSpecificFeature4Number { get; set; }
        public long? CheckForSpecificFeature5 { get; set; }
        public long? CheckForSpecificFeature5PercentOfGrade { get; set; }
        public string CheckSpecificFeature5Name { get; set; }
        public long? CheckSpecificFeature5EquationType { get; set; }
        public long? CheckSpecificFeature5Number { get; set; }
        public long? CheckNumberOfDrawingViews { get; set; }
        public long? NumberOfDrawingViewsEquationType { get; set; }
        public long? NumberOfDrawingViewsNumber { get; set; }
        public long? NumberOfDrawingViewsPercentOfGrade { get; set; }
        public long? CheckNumberAnnotationsInDrawing { get; set; }
        public long? NumberAnnotationsInDrawingEquationType { get; set; }
        public long? NumberAnnotationsInDrawingNumber { get; set; }
        public long? NumberAnnotationsInDrawingPercentOfGrade { get; set; }
        public long? CheckDrawingNamedViews { get; set; }
        /// <summary>
        /// The named-view lists and the required view types are single strings; this class does not
        /// split or check them.
        /// </summary>
        public string DrawingNamedViewsRequiredNames { get; set; }
        public string DrawingNamedViewsNotAllowedNames { get; set; }
        public long? DrawingNamedViewsUsePartialCredit { get; set; }
        public long? DrawingNamedViewsPercentOfGrade { get; set; }
        public string DrawingViewTypesRequired { get; set; }
        public long? ConfigurationOptionTypeRU { get; set; }
        public string ConfigurationNameToUseRU { get; set; }
        public long? CheckTimelimit { get; set; }
        public long? TimelimitPercentOfGrade { get; set; }
        public long? TimelimitSpanMinutes { get; set; }

        public virtual Assignment Assignment { get; set; }
        public virtual File File { get; set; }
        public virtual ICollection<StudentFile_has_RubricItemData> StudentFile_has_RubricItemData { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the Histogram array, the File and
        /// Assignment objects and the link collection, so changing a byte of the clone's histogram
        /// changes the original's as well.
        /// </summary>
        internal RubricItem Clone() => (RubricItem) MemberwiseClone();
    }
}
