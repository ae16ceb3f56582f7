/*
 * Entity holding one file's stored data: path and name, mass properties, centre of mass, principal
 * moments, summary-info author and dates, error fields and counts of bodies, features, views and
 * annotations. It also has navigation collections to related entities. The constructor starts
 * every collection empty, Clone makes a shallow copy, and EditingTime derives a span from the two
 * summary-info dates.
 */
using System;
using System.Collections.Generic;

namespace Renvolin.Database
{
    public class File
    {

        
        public File()
        {
            // Each collection starts as an empty HashSet, so code can enumerate or add to the
            // navigation collections of a freshly constructed File without a null check.
            CustomProperties = new HashSet<CustomProperty>();
            DrawingViews = new HashSet<DrawingView>();
            Features = new HashSet<Feature>();
            RubricItems = new HashSet<RubricItem>();
            StudentFiles = new HashSet<StudentFile>();
        }

        public long IdFile { get; set; }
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
        public DateTime? SwSumInfoCreationDate { get; set; }
        public DateTime? SwSumInfoSavedDate { get; set; }
        public string TypeSuperClass { get; set; }
        public long? ErrorWhileCollectingData { get; set; }
        public string ErrorMessage { get; set; }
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

        public virtual ICollection<CustomProperty> CustomProperties { get; set; }
        public virtual ICollection<DrawingView> DrawingViews { get; set; }
        public virtual ICollection<Feature> Features { get; set; }
        public virtual ICollection<RubricItem> RubricItems { get; set; }
        public virtual ICollection<StudentFile> StudentFiles { get; set; }

        /// <summary>
        /// MemberwiseClone copies property values only, so the clone and the original share the
        /// same five collection objects; adding a Feature to one shows up in the other.
        /// </summary>
        internal File Clone() => (File) MemberwiseClone();

        public TimeSpan EditingTime()
        {
            // Both dates must be present. Example: created 09:00 and saved 10:30 the same day
            // gives 01:30:00; a saved date earlier than the creation date gives a negative span,
            // not MinValue.
            if (SwSumInfoSavedDate != null && SwSumInfoCreationDate != null)
            {
                return SwSumInfoSavedDate.Value - SwSumInfoCreationDate.Value;
            }

            // TimeSpan.MinValue marks a missing date, so callers must test for it before adding or
            // displaying the span.
            return TimeSpan.MinValue;
        }
    }
}
