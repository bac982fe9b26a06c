/*
 * Sets up Entity Framework migrations for DatabaseContext with automatic migrations off. When the
 * "QSR" connection string's provider name contains "postgresql" in any case, it also registers a
 * repository PostgreSQL SQL generator.
 */
using System.Configuration;
using Devart.Data.PostgreSql.Entity.Migrations;
using Repository.Core.Migrations.EntityMigrationSqlGenerators;
using Repository.Core.Repository.Database;

namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    internal sealed class Configuration : DbMigrationsConfiguration<DatabaseContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;

            // A missing "QSR" entry makes the indexer return null, so this line throws
            // NullReferenceException.
            string dbProvider = ConfigurationManager.ConnectionStrings["QSR"].ProviderName;

            if(dbProvider.IndexOf("postgresql", System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                //Setup EF-specific SQL generator - necessary to enable Migrations with PgSQL
                SetSqlGenerator(PgSqlConnectionInfo.InvariantName, new RepositoryPgSqlEntityMigrationSqlGenerator()); 
            }
        }

        protected override void Seed(DatabaseContext context)
        {
        }
    }
}
