/*
 * Join entity tying one Student to one File within one DataCollection, with each link held both as
 * an id column and as a navigation property.
 */
namespace Renvolin.Database
{
  using System.Collections.Generic;
  
  public partial class StudentFile
  {
      public StudentFile()
      {
          // Empty set, so rubric-item scores can be added straight away.
          this.StudentFile_has_RubricItemData = new HashSet<StudentFile_has_RubricItemData>();
      }
  
      public long IdStudentFile { get; set; }
      public long Student_Id { get; set; }
      public long File_Id { get; set; }
      public long DataCollection_Id { get; set; }
  
      public virtual DataCollection DataCollection { get; set; }
      public virtual File File { get; set; }
      public virtual Student Student { get; set; }
      public virtual ICollection<StudentFile_has_RubricItemData> StudentFile_has_RubricItemData { get; set; }
  }
}
