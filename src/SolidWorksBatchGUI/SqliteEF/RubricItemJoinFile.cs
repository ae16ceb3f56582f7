/*
 * Flat row that puts every rubric item column beside the columns of the file the item points to,
 * so a single query yields both; it has no navigation properties. Clone gives a shallow copy that
 * callers can change without replacing the original row.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
	using System;

	public partial class RubricItemJoinFile
	{
	    /// <summary>
	    /// MemberwiseClone copies each property value into a new object, so numbers, nullable
	    /// values and dates become independent and strings are shared but immutable. Histogram
	    /// stays the same byte array in both copies: writing into its bytes through one shows in
	    /// the other, while assigning a new array to one leaves the other alone.
	    /// </summary>
	    internal RubricItemJoinFile Clone()
	    {
	        RubricItemJoinFile partialFileAndRubricItem = (RubricItemJoinFile)this.MemberwiseClone();
	        return partialFileAndRubricItem;
	    }

	    public long IdRubricItem { get; set; }
		public Nullable<System.DateTime> DateCreated { get; set; }
		public byte[] Histogram { get; set; }
		public Nullable<long> NumBins { get; set; }
		public Nullable<double> BinSize { get; set; }
		public Nullable<long> NumPoints { get; set; }
		public Nullable<long> PhaseShift { get; set; }
		public Nullable<double> EstimatedAccuracyD1scores { get; set; }
		public Nullable<long> UpperBoundOnD1RawScores { get; set; }
		/// <summary>
		/// File_Id is the only file key here because there is no IdFile column; it identifies the
		/// file whose columns fill FilePath through PrincipleMomentOfInertiaZ.
		/// </summary>
		public long File_Id { get; set; }
		public string Name { get; set; }
		public Nullable<long> PercentOfTotalGrade { get; set; }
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
		/// <summary>
		/// From here down the columns mirror File's, minus TypeSuperClass, ErrorWhileCollectingData
		/// and ErrorMessage.
		/// </summary>
		public string FilePath { get; set; }
		public string FileName { get; set; }
		public Nullable<long> TypeSW { get; set; }
		public Nullable<double> Mass { get; set; }
		public Nullable<double> Volume { get; set; }
		public Nullable<double> Density { get; set; }
		public Nullable<double> SurfaceArea { get; set; }
		public Nullable<double> CenterOfMassX { get; set; }
		public Nullable<double> CenterOfMassY { get; set; }
		public Nullable<double> CenterOfMassZ { get; set; }
		public string SwSumInfoSavedBy { get; set; }
		public Nullable<System.DateTime> SwSumInfoCreationDate { get; set; }
		public Nullable<System.DateTime> SwSumInfoSavedDate { get; set; }
		public Nullable<double> PrincipleMomentOfInertiaX { get; set; }
		public Nullable<double> PrincipleMomentOfInertiaY { get; set; }
		public Nullable<double> PrincipleMomentOfInertiaZ { get; set; }
    }
}
