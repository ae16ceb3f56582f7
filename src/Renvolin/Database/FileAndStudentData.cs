/*
 * Flat row that puts a student's ids, username, email and name beside a file's path, mass
 * properties, summary-info dates, error state and counts, all under one assignment and data
 * collection. It has no navigation properties, so everything comes from its own columns rather
 * than from linked entities. EditingTime is the one derived member, working out a duration from
 * the two summary-info dates.
 */
namespace Renvolin.Database
{
  using System;
  
  public partial class FileAndStudentData
  {
      public long Assignment_Id { get; set; }
      public long IdDataCollection { get; set; }
      public long DataCollection_Id { get; set; }
      public long Student_Id { get; set; }
      public long File_Id { get; set; }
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
      public Nullable<long> ConstraintStatus { get; set; }
      public string ConfigurationName { get; set; }
      public Nullable<long> HasInterference { get; set; }
      public Nullable<long> Units { get; set; }
      public Nullable<long> NumberOfBodies { get; set; }
      public Nullable<long> NumberOfFeatures { get; set; }
      public Nullable<long> NumberOfFeaturesAfterOrigin { get; set; }
      public Nullable<long> NumberOfViews { get; set; }
      public Nullable<long> NumberOfAnnotations { get; set; }

      /// <summary>
      /// Computed on every read and not stored in a column. Example: created at 10:00 and saved at
      /// 12:30 gives 2:30, while a save date earlier than the creation date gives a negative span.
      /// </summary>
      public TimeSpan EditingTime {
          get
          {
              if (SwSumInfoSavedDate.HasValue)
              {
                  if (SwSumInfoCreationDate.HasValue)
                  {
                      return SwSumInfoSavedDate.Value - SwSumInfoCreationDate.Value;
                  }
              }

              // Either date being null lands here, so MinValue marks the duration as unknown;
              // callers should check for it before summing or averaging, since it is a very large
              // negative value.
              return TimeSpan.MinValue;
          }
      }
  }
}
