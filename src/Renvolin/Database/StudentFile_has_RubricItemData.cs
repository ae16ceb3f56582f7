/*
 * Score row for one rubric item on one student file, keeping raw, plain and scaled D1 scores, the
 * scaling factor and a test score, all of which may be null, along with the custom files attached
 * to it.
 */
namespace Renvolin.Database
{
  using System;
  using System.Collections.Generic;
  
  public partial class StudentFile_has_RubricItemData
  {
      public StudentFile_has_RubricItemData()
      {
          // Starts as an empty set, so CustomFiles is not null on a newly created instance.
          this.CustomFiles = new HashSet<CustomFile>();
      }
  
      public long IdStudentFile_has_RubricItemData { get; set; }
      public long StudentFile_Id { get; set; }
      public long RubricItem_Id { get; set; }
      public Nullable<double> D1score { get; set; }
      public Nullable<double> ScalingFactor { get; set; }
      public Nullable<double> ScaledD1score { get; set; }
      public Nullable<double> RawD1Score { get; set; }
      public Nullable<long> KolSmirnTestScore { get; set; }
  
      public virtual ICollection<CustomFile> CustomFiles { get; set; }
      public virtual RubricItem RubricItem { get; set; }
      public virtual StudentFile StudentFile { get; set; }
  }
}
