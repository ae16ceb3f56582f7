/*
 * Holds one flat record that pairs a rubric item with a file. It carries the rubric's grading
 * weights and comparison switches next to the file's measured mass properties and summary info.
 * Every member is a plain auto-property with no logic, so each value is only what the code that
 * fills it assigns.
 */
using System;

/// <summary>
/// Contains all properties in <see cref="RubricItem"/> + <see cref="CADFile.File_Id"/> + all grade estimation properties in <see cref="CADFile"/>.
/// </summary>
namespace SolidWorksBatchGUI.SqliteEF
{
    public class CombinedRubricItemAndFile
    {
        /// <summary>
        /// IdRubricItem and File_Id together tell which file is being graded against which rubric
        /// item.
        /// </summary>
        public long IdRubricItem { get; set; }
        public long File_Id { get; set; }
        public string Name { get; set; }
        public long? PercentOfTotalGrade { get; set; }
        /// <summary>
        /// Comparison switches like this are typed long? rather than bool, so callers must read the
        /// integer themselves, and null stays distinct from every number.
        /// </summary>
        public long? DoCompareVolume { get; set; }
        public double? VolumeErrorAllowed { get; set; }
        public double? VolumePercentOfGrade { get; set; }
        public long? DoCompareMaterial { get; set; }
        public double? MaterialPercentOfGrade { get; set; }
        public long? DoCompareShape { get; set; }
        public long? UsePartialCredit { get; set; }
        public double? ShapePercentOfGrade { get; set; }
        public long Assignment_Id { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public double? EstimatedAccuracyD1scores { get; set; }
        public long? TypeSW { get; set; }
        public double? Mass { get; set; }
        public double? Volume { get; set; }
        public double? Density { get; set; }
        public double? SurfaceArea { get; set; }
        /// <summary>
        /// Center of mass is split into three nullable coordinates, and each one may be null on its
        /// own.
        /// </summary>
        public double? CenterOfMassX { get; set; }
        public double? CenterOfMassY { get; set; }
        public double? CenterOfMassZ { get; set; }
        public string SwSumInfoSavedBy { get; set; }
        public DateTime? SwSumInfoCreationDate { get; set; }
        public DateTime? SwSumInfoSavedDate { get; set; }

        /// <summary>
        /// These center-of-mass grading settings belong with the rubric fields even though they
        /// come after the file properties.
        /// </summary>
        public long? DoCompareCenterOfMass { get; set; }
        public double? CenterOfMassPercentOfGrade { get; set; }
        public long? CenterOfMassPartialCredit { get; set; }
        public long? UsePerecentErrorForCenterOfMass { get; set; }
        public long? UseRangeErrorForCenterOfMass { get; set; }
        public double? CenterOfMassPercentErrorAllowed { get; set; }
        public double? CenterOfMassRangeErrorAllowed { get; set; }
    }
}
