/*
 * Entity for one student with username, email and name fields; the constructor starts StudentFiles
 * empty so files can be linked before saving.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
	using System.Collections.Generic;
	
	public partial class Student
	{
		public Student()
		{
			this.StudentFiles = new HashSet<StudentFile>();
		}
	
		public long IdStudent { get; set; }
		public string ExtractedUsername { get; set; }
		public string EmailAddress { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
	
		public virtual ICollection<StudentFile> StudentFiles { get; set; }
	}
}
