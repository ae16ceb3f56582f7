/*
 * Holds a rubric item's settings and the measured data of its reference file in one flat object
 * with no navigation or collection properties, so Newtonsoft.Json can write it as a single JSON
 * object and read it back. DeserializeObject builds an instance from JSON text.
 * WriteJsonConfigToDeskTop serializes every item in Config.RubricItemsCombined through the private
 * SerializeObject and writes each one to its own desktop file. Clone gives a shallow copy.
 */
using System;
using Renvolin.ConfigurationNS;
using Newtonsoft.Json;

namespace Renvolin.Database
{
    // This class is partial duplicate of the RubricItem class, BUT it has a File_Id long property instead of 'File' File Entity property
    public class RubricItemJoinFile
    {
        public long IdRubricItem { get; set; }
        public long? ruDefault { get; set; }
        public DateTime? DateCreated { get; set; }
        /// <summary>
        /// Newtonsoft.Json writes this byte array as a base64 string and turns that string back
        /// into bytes when reading.
        /// </summary>
        public Byte[] Histogram { get; set; }
        public long? NumBins { get; set; }
        public double? BinSize { get; set; }
        public long? NumPoints { get; set; }
        public long? PhaseShift { get; set; }
        public double? EstimatedAccuracyD1scores { get; set; }
        public long? UpperBoundOnD1RawScores { get; set; }
        public long? ConfigurationOptionTypeRU { get; set; }
        public string ConfigurationNameToUseRU { get; set; }
        /// <summary>
        /// The file's own IdFile is not among the file values further down, so File_Id is the only
        /// key identifying the file.
        /// </summary>
        public long File_Id { get; set; }
        public string Name { get; set; }
        public long? PercentOfTotalGrade { get; set; }
        public long? DoCompareVolume { get; set; }
        public double? VolumeErrorAllowed { get; set; }
        public double? VolumePercentOfGrade { get; set; }
        public long? DoCompareMaterial { get; set; }
        public double? MaterialPercentOfGrade { get; set; }
        public long? DoCompareShape { get; set; }
        public long? UsePartialCredit { get; set; }
        public double? ShapePercentOfGrade { get; set; }
        /// <summary>
        /// Assignment_Id is likewise a plain key, with no Assignment object to follow.
        /// </summary>
        public long Assignment_Id { get; set; }
        public long? DoCompareCenterOfMass { get; set; }
        public double? CenterOfMassPercentOfGrade { get; set; }
        public long? CenterOfMassPartialCredit { get; set; }
        public long? UsePerecentErrorForCenterOfMass { get; set; }
        public long? UseRangeErrorForCenterOfMass { get; set; }
        public double? CenterOfMassPercentErrorAllowed { get; set; }
        public double? CenterOfMassRangeErrorAllowed { get; set; }
        public double? FullyDefinedSketchPercentOfGrade { get; set; }
        public long? isActive { get; set; }
        public long? UseCustomProperties { get; set; }
        public long? CheckFullyDefinedSketches { get; set; }
        /// <summary>
        /// This property is non-nullable, so JSON that lacks its key leaves it at 0, while a
        /// missing nullable setting stays null.
        /// </summary>
        public long GeometricSimilaritySensitivity { get; set; }
        public long? DoCheckForInterference { get; set; }
        public double? CheckForInterferencePercentOfGrade { get; set; }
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
        public string DrawingNamedViewsRequiredNames { get; set; }
        public string DrawingNamedViewsNotAllowedNames { get; set; }
        public long? DrawingNamedViewsUsePartialCredit { get; set; }
        public long? DrawingNamedViewsPercentOfGrade { get; set; }
        public string DrawingViewTypesRequired { get; set; }
        public long? CheckTimelimit { get; set; }
        public long? TimelimitPercentOfGrade { get; set; }
        public long? TimelimitSpanMinutes { get; set; }

        /// <summary>
        /// The file values mirror File's properties except IdFile, TypeSuperClass,
        /// ErrorWhileCollectingData and ErrorMessage; those four are not carried and so never
        /// appear in the JSON.
        /// </summary>
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public long? TypeSW { get; set; }
        public double? Mass { get; set; }
        public double? Volume { get; set; }
        public double? Density { get; set; }
        public double? SurfaceArea { get; set; }
        public double? CenterOfMassX { get; set; }
        public double? CenterOfMassY { get; set; }
        public double? CenterOfMassZ { get; set; }
        public string SwSumInfoSavedBy { get; set; }
        /// <summary>
        /// Newtonsoft.Json writes these dates as ISO 8601 text by default; reading them back
        /// restores DateTime values, and null stays null.
        /// </summary>
        public DateTime? SwSumInfoCreationDate { get; set; }
        public DateTime? SwSumInfoSavedDate { get; set; }
      
        public double? PrincipleMomentOfInertiaX { get; set; }
        public double? PrincipleMomentOfInertiaY { get; set; }
        public double? PrincipleMomentOfInertiaZ { get; set; }
        public long? ConstraintStatus { get; set; }
        public string ConfigurationName { get; set; }
        public long? HasInterference { get; set; }
        public long? Units { get; set; }
        public long? NumberOfBodies { get; set; }
        public long? NumberOfFeatures { get; set; }
        public long? NumberOfFeaturesAfterOrigin { get; set; }
        public long? NumberOfViews { get; set; }
        public long? NumberOfAnnotations { get; set; }

        /// <summary>
        /// The copy is shallow: the clone shares the Histogram array with the original, while every
        /// other property is a value or an immutable string.
        /// </summary>
        internal RubricItemJoinFile Clone() => (RubricItemJoinFile) MemberwiseClone();
        
        
        /// <summary>
        /// Uses default settings: JSON keys that match no property are skipped, properties with no
        /// key keep their defaults, and text that is not valid JSON throws. Keys are matched to
        /// property names as they stand, including ruDefault and UsePerecentErrorForCenterOfMass.
        /// </summary>
        internal static RubricItemJoinFile DeserializeObject(string text) => JsonConvert.DeserializeObject<RubricItemJoinFile>(text);

        /// <summary>
        /// Default settings write every property, nulls included, on one line with no indentation,
        /// so each output file lists the same keys whatever the item's values.
        /// </summary>
        private static string SerializeObject(RubricItemJoinFile o) => JsonConvert.SerializeObject(o);

        /// <summary>
        /// Needs Config.RubricItemsCombined to be set: if it is null, the foreach throws before any
        /// file is written, and an empty collection writes nothing.
        /// </summary>
        internal static void WriteJsonConfigToDeskTop()
        {

            foreach (var rj in Config.RubricItemsCombined)
            {
                // The item name is placed in the file name with characters not allowed there
                // replaced by "_", so the file stays in the desktop folder; two items with the same
                // name write to the same path and the later one overwrites the earlier. A null name
                // gives a file named "_gw.json".
                var name = string.Join("_", (rj.Name ?? "").Split(System.IO.Path.GetInvalidFileNameChars()));
                // The user's desktop folder; if it does not exist, WriteAllText throws and the
                // remaining items are not written.
                var path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"{name}_gw.json");
                // The JSON produced here can be passed to DeserializeObject to rebuild an item
                // with the same property values.
                var json = SerializeObject(rj);
                // WriteAllText creates the file, or replaces an existing one in full, and writes
                // UTF-8 text.
                System.IO.File.WriteAllText(path, json);
            }
        }
    }
}
