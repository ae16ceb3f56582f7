/*
 * Entity for a graded assignment: its name, dates, late-penalty settings, active flag and last
 * export, plus its related data collections and rubric items.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
    using System;
    using System.Collections.Generic;
    
    public partial class Assignment
    {
        /// <summary>
        /// Starts both navigation collections as empty HashSets so items can be added to a new
        /// assignment right away.
        /// </summary>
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
    
        public virtual ICollection<DataCollection> DataCollections { get; set; }
        public virtual ICollection<RubricItem> RubricItems { get; set; }
    }
}
