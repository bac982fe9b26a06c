using Repository.Core.Repository.Database;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;

namespace Repository.Core.Migrations.Support
{
    internal sealed class MigrateRepositoryDatabaseToLatestVersion : 
        MigrateDatabaseToLatestVersion<DatabaseContext, Configuration>,
        IDatabaseInitializer<DatabaseContext>
    {
        private bool _hasInitialized;

        /// <summary>
        /// Explicit implementation so EF's initializer call goes through the once-only guard.
        /// </summary>
        void IDatabaseInitializer<DatabaseContext>.InitializeDatabase(DatabaseContext context)
        {
            if (_hasInitialized)
            {
                return;
            }

            // The flag is set before migrating, so a failed run is not retried on this instance.
            _hasInitialized = true;

            // A database holding none of the explicit migrations (none yet, or one built this way) gets the
            // model's schema through an automatic migration, under the same context key.
            var migrator = new DbMigrator(new Configuration());
            if (!migrator.GetDatabaseMigrations().Intersect(migrator.GetLocalMigrations()).Any())
            {
                new DbMigrator(new Configuration { AutomaticMigrationsEnabled = true, MigrationsNamespace = "Repository.Core.Migrations.FromModel" }).Update();
                return;
            }
            InitializeDatabase(context);
        }
    }
}
