/*
 * Holds an assignment's settings and its related data collections and rubric items. The
 * constructor starts both collections as empty sets, so a new assignment has no null collections.
 * The dates, flags and late penalty are nullable and may be missing.
 */
namespace Renvolin.Database
{
    using System;
    using System.Collections.Generic;
    
    public class Assignment
    {
        public Assignment()
        {
            this.DataCollections = new HashSet<DataCollection>();
            this.RubricItems = new HashSet<RubricItem>();
        }
    
        public long IdAssignment { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> CreationDate { get; set; }
        public Nullable<long> CheckIfLate { get; set; }
        public Nullable<System.DateTime> AssignmentDueDate { get; set; }
        public Nullable<double> LatePenaltyPercentage { get; set; }
        public Nullable<long> isActive { get; set; }
        public string PathToLastExport { get; set; }
        public Nullable<System.DateTime> LastExportDate { get; set; }
        public Nullable<long> ExportFeatureInformation { get; set; }
    
        public virtual ICollection<DataCollection> DataCollections { get; set; }
        public virtual ICollection<RubricItem> RubricItems { get; set; }
    }
}
