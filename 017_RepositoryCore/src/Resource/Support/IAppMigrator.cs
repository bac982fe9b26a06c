/*
 * Defines the app migration contract and the numeric statuses the migration service reports;
 * MigrationCompleted treats only Successful as success.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public enum AppStatusMigration
    {
        Unknown = 0,
        Successful = 1,
        Failed = 2,
        Pending = 3,
        Ongoing = 4
    }

    public interface IAppMigrator
    {
        void MigrateApp(Guid appId, string systemMigrationHash = null);
        void MigrationCompleted(Guid appId, bool migrationCausedChanges, AppMigrationStatus appMigrationStatus);
        bool MigrationNeeded(string productVersion);
    }
}
