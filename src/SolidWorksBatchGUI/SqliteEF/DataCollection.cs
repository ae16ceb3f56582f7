/*
 * Entity for one grading run under an assignment: the root path, username identifiers, which file
 * types were graded and the export and save options, along with the student files collected. The
 * Do, Use, Export, Save and Keep options are nullable long values, not bool.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
    using System;
    using System.Collections.Generic;
    
    public partial class DataCollection
    {
        /// <summary>
        /// StudentFiles begins as an empty HashSet so files can be added before the entity is
        /// saved.
        /// </summary>
        public DataCollection()
        {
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
        /// <summary>
        /// Assignment_Id is non-nullable, so every data collection points to one Assignment.
        /// </summary>
        public long Assignment_Id { get; set; }
        public Nullable<long> ExportCSV { get; set; }
        public Nullable<long> SavePartFilesAsSTL { get; set; }
        public Nullable<long> SaveIsometricScreenshot { get; set; }
        public Nullable<long> SaveFilesInRootFolder { get; set; }
        public Nullable<long> ExportFeatureData { get; set; }
        public Nullable<long> KeepAllUserFilesOpen { get; set; }
    
        public virtual ICollection<StudentFile> StudentFiles { get; set; }
        public virtual Assignment Assignment { get; set; }
    }
}
