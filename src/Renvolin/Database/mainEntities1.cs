/*
 * Entity Framework context that exposes a DbSet for each entity type; queries and saves on these
 * types go through it. The parameterless constructor reads the connection string named
 * mainEntities1 from configuration, and the other constructor accepts any name or connection
 * string.
 */
namespace Renvolin.Database
{
  using System.Data.Entity;
  using System.Data.Entity.Infrastructure;
  
  public partial class mainEntities1 : DbContext
  {
      public mainEntities1(string nameOrConnectionString)
          : base(nameOrConnectionString)
      {
      }
  
      public mainEntities1()
          : base("name=mainEntities1")
      {
      }
  
      protected override void OnModelCreating(DbModelBuilder modelBuilder)
      {
          // Throwing here stops Entity Framework from building the model from these classes, so
          // the connection string has to supply the model's mapping metadata.
          throw new UnintentionalCodeFirstException();
      }
  
      public virtual DbSet<Assignment> Assignments { get; set; }
      public virtual DbSet<CustomFile> CustomFiles { get; set; }
      public virtual DbSet<CustomProperty> CustomProperties { get; set; }
      public virtual DbSet<DataCollection> DataCollections { get; set; }
      public virtual DbSet<DrawingView> DrawingViews { get; set; }
      public virtual DbSet<Feature> Features { get; set; }
      public virtual DbSet<File> Files { get; set; }
      public virtual DbSet<RubricItem> RubricItems { get; set; }
      public virtual DbSet<Student> Students { get; set; }
      public virtual DbSet<StudentFile> StudentFiles { get; set; }
      public virtual DbSet<StudentFile_has_RubricItemData> StudentFile_has_RubricItemData { get; set; }
      public virtual DbSet<FileAndStudentData> FileAndStudentDatas { get; set; }
      public virtual DbSet<RubricItemJoinFile> RubricItemJoinFiles { get; set; }
  }
}
