using Repository.Core.Repository.Database.Common;
using System;

namespace Repository.Core.Migrations.Support
{
    /// <summary>
    /// Defines the possible conditions at the database and how to proceed
    /// when a migration might be required
    /// </summary>
    public interface IDataIntegritySupport
    {
        /// <summary>
        /// Cleans the soft deleted records.
        /// </summary>
        void CleanSoftDeletedRecords();

        /// <summary>
        /// Detects "new" entities that may provoke a migration
        /// </summary>
        /// <param name="context">The provider-specific database context</param>
        void HandleUniqueness(IDatabaseContext context);

        /// <summary>
        /// Detects "new" relationships that may provoke a migration
        /// </summary>
        /// <param name="context">The provider-specific database context</param>
        void HandleForeignKeys(IDatabaseContext context);

        /// <summary>
        /// Checks if a migration is needed after a database creation or migration
        /// </summary>
        /// <returns>True if migration is needed, false otherwise</returns>
        bool PostMigrationNeeded();

        /// <summary>
        /// Updates the migration execution to completed
        /// </summary>
        void PostMigrationFinish();

        /// <summary>
        /// Updates the an exection failure to the migration system.
        /// </summary>
        void PostMigrationFail(Exception ex);

    }
}
