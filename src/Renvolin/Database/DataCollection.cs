/*
 * Holds one data-collection configuration tied to an assignment: paths, username markers, grading
 * and export settings (mostly long or nullable long values), plus navigation to its Assignment and
 * its student files. The constructor starts StudentFiles empty, and Clone gives a shallow copy.
 */
using System;
using System.Collections.Generic;

namespace Renvolin.Database
{
    public class DataCollection
    {
        public DataCollection()
        {
            // Starting with an empty set lets callers add files to a new instance without checking
            // for null first.
            this.StudentFiles = new HashSet<StudentFile>();
        }
    
        public long IdDataCollection { get; set; }
        public Nullable<System.DateTime> CreationDate { get; set; }
        public Nullable<long> UseDocumentUnits { get; set; }
        public Nullable<long> AssignmentType { get; set; }
        public string RootPath { get; set; }
        public string BeginningUserNameIdentifier { get; set; }
        public string EndingUserNameIdentifier { get; set; }
        public Nullable<long> DoGradeParts { get; set; }
        public Nullable<long> DoGradeAssemblies { get; set; }
        public Nullable<long> DoGradeDrawings { get; set; }
        public long Assignment_Id { get; set; }
        public Nullable<long> SavePartFilesAsSTL { get; set; }
        public Nullable<long> SaveIsometricScreenshot { get; set; }
        public Nullable<long> SaveFilesInRootFolder { get; set; }
        public Nullable<long> ExportFeatureData { get; set; }
        public Nullable<long> KeepAllUserFilesOpen { get; set; }
        public Nullable<long> ExportCSV { get; set; }
        public long isActive { get; set; }
        public long DoCollectSensorData { get; set; }
        public long UseRegularExpressionUsernameExtraction { get; set; }
        public string RegularExpressionSyntax { get; set; }
        public long DoOnlyShowFeaturesAfterTheOrigin { get; set; }
        public long ConfigurationOptionType { get; set; }
        public string ConfigurationNameToUse { get; set; }
    
        public virtual Assignment Assignment { get; set; }
        public virtual ICollection<StudentFile> StudentFiles { get; set; }

        internal DataCollection Clone()
        {
            // MemberwiseClone copies references, so the copy shares the same Assignment object and
            // StudentFiles collection, and adding a file through the copy also changes the
            // original's set.
            return (DataCollection)MemberwiseClone();
        }
    }
}
