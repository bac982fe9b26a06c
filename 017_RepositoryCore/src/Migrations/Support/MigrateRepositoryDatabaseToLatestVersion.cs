using Repository.Core.Repository.Database;
using System.Data.Entity;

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
            InitializeDatabase(context);
        }
    }
}
