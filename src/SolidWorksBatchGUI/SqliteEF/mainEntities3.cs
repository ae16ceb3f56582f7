/*
 * Entity Framework context that exposes one DbSet per entity or joined row type. Its model comes
 * from a mapping named by the connection rather than from these classes. One constructor takes a
 * connection name or string, and the other uses the named entry mainEntities3.
 */
namespace SolidWorksBatchGUI.SqliteEF
{
	using System.Data.Entity;
	using System.Data.Entity.Infrastructure;
	
	public partial class mainEntities3 : DbContext
	{
		public mainEntities3(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
            // SetInitializer is static per context type, so this also affects contexts of this
            // type created later through the parameterless constructor.
            Database.SetInitializer<mainEntities3>(new CreateDatabaseIfNotExists<mainEntities3>());
		}

        public mainEntities3() : base("name=mainEntities3")
        {
        }
    
		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			// Throwing here stops Entity Framework from building the model from these classes, so
			// the context works only when its connection supplies an existing model mapping.
			throw new UnintentionalCodeFirstException();
		}
    
		public virtual DbSet<CustomFile> CustomFiles { get; set; }
		public virtual DbSet<CustomProperty> CustomProperties { get; set; }
		public virtual DbSet<DataCollection> DataCollections { get; set; }
		public virtual DbSet<Feature> Features { get; set; }
		public virtual DbSet<File> Files { get; set; }
		public virtual DbSet<RubricItem> RubricItems { get; set; }
		public virtual DbSet<StudentFile> StudentFiles { get; set; }
		public virtual DbSet<StudentFile_has_RubricItemData> StudentFile_has_RubricItemData { get; set; }
		public virtual DbSet<FileAndStudentData> FileAndStudentDatas { get; set; }
		public virtual DbSet<RubricItemJoinFile> RubricItemJoinFiles { get; set; }
		public virtual DbSet<Assignment> Assignments { get; set; }
		public virtual DbSet<Student> Students { get; set; }
	}
}
