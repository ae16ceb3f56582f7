using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;

namespace Renvolin.Database
{
    /// <summary>
    /// Entity Framework set-up, named in App.config (entityFramework codeConfigurationType) so that
    /// EF does not search the program's assembly for it: under Mono that search touches the
    /// classes with WPF fields, and EF's later look at the assembly's types then fails. The managed
    /// SQLite build that runs under Mono does not hand out its provider factory from a connection,
    /// so EF is told it here; any other connection asks the framework as usual.
    /// </summary>
    public class SQLiteDbConfiguration : DbConfiguration
    {
        public SQLiteDbConfiguration()
        {
            SetProviderFactoryResolver(new SQLiteProviderFactoryResolver());
        }

        private class SQLiteProviderFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection) return SQLiteFactory.Instance;
                return DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
