/*
 * Entity row for one drawing view, holding its name, view type, annotation count, referenced
 * document, transform text and rotation, tied to its owning File by File_Id.
 */
namespace Renvolin.Database
{
  using System;
  
  public partial class DrawingView
  {
      public long idDrawingView { get; set; }
      public long File_Id { get; set; }
      public string Name { get; set; }
      public Nullable<long> type_view { get; set; }
      public Nullable<long> annotationCount { get; set; }
      public string referencedDoc { get; set; }
      public string mathTransform { get; set; }
      public Nullable<long> namedRotation { get; set; }
  
      public virtual File File { get; set; }
  }
}
