/*
 * Flat row that combines a student, the student-file link and the linked file's collected data in
 * one record. It has no navigation properties, so each value arrives as a plain column, and
 * mainEntities3 exposes it as its own DbSet.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
	using System;

	public partial class FileAndStudentData
	{
	    /// <summary>
	    /// Assignment_Id and IdDataCollection have no matching column on Student, StudentFile or
	    /// File, so they come from whatever source fills this row.
	    /// </summary>
	    public long Assignment_Id { get; set; }
		public long IdDataCollection { get; set; }
		public long DataCollection_Id { get; set; }
		public long Student_Id { get; set; }
		public long File_Id { get; set; }
		/// <summary>
		/// IdStudent and IdFile repeat the keys that Student_Id and File_Id name on the StudentFile
		/// side.
		/// </summary>
		public long IdStudentFile { get; set; }
		public long IdStudent { get; set; }
		public string ExtractedUsername { get; set; }
		public string EmailAddress { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public long IdFile { get; set; }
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
		public string ErrorMessage { get; set; }
		public Nullable<long> ErrorWhileCollectingData { get; set; }
		public Nullable<double> PrincipleMomentOfInertiaX { get; set; }
		public Nullable<double> PrincipleMomentOfInertiaY { get; set; }
		public Nullable<double> PrincipleMomentOfInertiaZ { get; set; }
	}
}
