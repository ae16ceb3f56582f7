/*
 * Link row tying one student, one file and one data collection together by foreign key and
 * navigation property; the constructor starts its rubric result collection empty so results can be
 * added before saving.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
	using System.Collections.Generic;
	
	public partial class StudentFile
	{
		public StudentFile()
		{
			this.StudentFile_has_RubricItemData = new HashSet<StudentFile_has_RubricItemData>();
		}
	
		public long IdStudentFile { get; set; }
		public long Student_Id { get; set; }
		public long File_Id { get; set; }
		public long DataCollection_Id { get; set; }
	
		public virtual DataCollection DataCollection { get; set; }
		public virtual File File { get; set; }
		public virtual ICollection<StudentFile_has_RubricItemData> StudentFile_has_RubricItemData { get; set; }
		public virtual Student Student { get; set; }
	}
}
