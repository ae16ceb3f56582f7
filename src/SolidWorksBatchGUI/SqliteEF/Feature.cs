/*
 * Entity row for one feature of a file; File_Id holds the foreign key value and the virtual File
 * property navigates to that same file.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
	using System;
	
	public partial class Feature
	{
		public long IdFeature { get; set; }
		public long File_Id { get; set; }
		public string Name { get; set; }
		public string Type { get; set; }
		public string CreatedBy { get; set; }
		public Nullable<System.DateTime> DateModified { get; set; }
		public Nullable<System.DateTime> DateCreated { get; set; }
		public Nullable<long> FullDefined { get; set; }
	
		public virtual File File { get; set; }
	}
}
