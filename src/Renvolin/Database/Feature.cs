/*
 * Entity row for one feature of a file, with its name, type, author, creation and modification
 * dates, and sketch counts, tied to its File through File_Id; every date and count may be null.
 */
namespace Renvolin.Database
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
      public Nullable<long> NumFixedSketchConstraints { get; set; }
      public Nullable<long> NumDimensions { get; set; }
      public Nullable<long> NumSketchRelations { get; set; }
  
      public virtual File File { get; set; }
  }
}
