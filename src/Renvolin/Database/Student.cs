/*
 * Entity for one student with a username, email and name, and the StudentFiles that link them to
 * files.
 */
namespace Renvolin.Database
{
  using System.Collections.Generic;
  
  public partial class Student
  {
      public Student()
      {
          // Starts as an empty set, so files can be added without a null check.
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
