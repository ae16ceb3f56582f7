/*
 * Entity for one rubric item: flags choosing which checks apply (volume, material, shape, centre
 * of mass, fully defined sketches, custom properties), their tolerances and grade weights, and a
 * stored histogram with its binning values. It references one file and one assignment through
 * File_Id and Assignment_Id. Per-student-file results hang off StudentFile_has_RubricItemData.
 */
using System;
namespace SolidWorksBatchGUI.SqliteEF
{
	using System.Collections.Generic;
	
	public partial class RubricItem
	{
		public RubricItem()
		{
			// Starting the results collection empty lets result rows be added to a new rubric item
			// before it is saved.
			this.StudentFile_has_RubricItemData = new HashSet<StudentFile_has_RubricItemData>();
		}
	
		public long IdRubricItem { get; set; }
		public Nullable<System.DateTime> DateCreated { get; set; }
		/// <summary>
		/// Histogram is raw bytes, and NumBins, BinSize and NumPoints are separate columns; nothing
		/// in this class keeps them consistent with those bytes.
		/// </summary>
		public byte[] Histogram { get; set; }
		public Nullable<long> NumBins { get; set; }
		public Nullable<double> BinSize { get; set; }
		public Nullable<long> NumPoints { get; set; }
		public Nullable<long> PhaseShift { get; set; }
		public Nullable<double> EstimatedAccuracyD1scores { get; set; }
		public Nullable<long> UpperBoundOnD1RawScores { get; set; }
		public long File_Id { get; set; }
		public string Name { get; set; }
		public Nullable<long> PercentOfTotalGrade { get; set; }
		/// <summary>
		/// The Do*, Use*, isActive and Check* flags are nullable longs, not bools, so readers
		/// compare against a number and must decide how to treat null.
		/// </summary>
		public Nullable<long> DoCompareVolume { get; set; }
		public Nullable<double> VolumeErrorAllowed { get; set; }
		public Nullable<double> VolumePercentOfGrade { get; set; }
		public Nullable<long> DoCompareMaterial { get; set; }
		public Nullable<double> MaterialPercentOfGrade { get; set; }
		public Nullable<long> DoCompareShape { get; set; }
		public Nullable<long> UsePartialCredit { get; set; }
		public Nullable<double> ShapePercentOfGrade { get; set; }
		public long Assignment_Id { get; set; }
		public Nullable<long> DoCompareCenterOfMass { get; set; }
		public Nullable<double> CenterOfMassPercentOfGrade { get; set; }
		public Nullable<long> CenterOfMassPartialCredit { get; set; }
		public Nullable<long> UsePerecentErrorForCenterOfMass { get; set; }
		public Nullable<long> UseRangeErrorForCenterOfMass { get; set; }
		public Nullable<double> CenterOfMassPercentErrorAllowed { get; set; }
		public Nullable<double> CenterOfMassRangeErrorAllowed { get; set; }
		public Nullable<double> FullyDefinedSketchPercentOfGrade { get; set; }
		public Nullable<long> isActive { get; set; }
		public Nullable<long> UseCustomProperties { get; set; }
		public Nullable<long> CheckFullyDefinedSketches { get; set; }
		public Nullable<long> KolSmirnError { get; set; }
	
		public virtual File File { get; set; }
		public virtual ICollection<StudentFile_has_RubricItemData> StudentFile_has_RubricItemData { get; set; }
		public virtual Assignment Assignment { get; set; }
	}
}
