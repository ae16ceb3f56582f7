/*
 * Entity for one stored model file, holding its path and name, computed mass properties, summary
 * info, and any error recorded while collecting that data. Four virtual collections link it to
 * custom properties, features, rubric items and student files, while Feature, RubricItem and
 * StudentFile point back here through their File_Id.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
	using System;
	using System.Collections.Generic;
	
	public partial class File
	{
		/// <summary>
		/// Every collection starts as an empty HashSet, so children can be added to a new File
		/// before it is saved without a null check; assigning null through a setter brings the null
		/// back.
		/// </summary>
		public File()
		{
			this.CustomProperties = new HashSet<CustomProperty>();
			this.Features = new HashSet<Feature>();
			this.RubricItems = new HashSet<RubricItem>();
			this.StudentFiles = new HashSet<StudentFile>();
		}
	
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
		public string TypeSuperClass { get; set; }
		/// <summary>
		/// This is a nullable long rather than a bool, so readers test a number and must also
		/// handle null.
		/// </summary>
		public Nullable<long> ErrorWhileCollectingData { get; set; }
		public string ErrorMessage { get; set; }
		public Nullable<double> PrincipleMomentOfInertiaX { get; set; }
		public Nullable<double> PrincipleMomentOfInertiaY { get; set; }
		public Nullable<double> PrincipleMomentOfInertiaZ { get; set; }
	
		public virtual ICollection<CustomProperty> CustomProperties { get; set; }
		public virtual ICollection<Feature> Features { get; set; }
		public virtual ICollection<RubricItem> RubricItems { get; set; }
		public virtual ICollection<StudentFile> StudentFiles { get; set; }
	}
}
