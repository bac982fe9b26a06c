/*
 * Wraps a migration run with data-integrity steps resolved through MigrationIoc: soft-deleted
 * records are cleaned before it, and uniqueness and foreign keys are handled after it when needed.
 */
using Autofac;
using Repository.Core.Database;
using Repository.Core.Repository.Database.Common;
using System;
using System.Data.Entity;

namespace Repository.Core.Migrations.Support
{
    internal static class MigrationUtility
    {
        internal static void PreMigration()
        {
            MigrationIoc.Using((IDataIntegrity dataIntegrity) =>
            {
                dataIntegrity.CleanSoftDeletedRecords();
            });
        }

        internal static void PostMigration()
        {
            MigrationIoc.Using((IDataIntegrity dataIntegrity, IDatabaseContext context) =>
            {
                if (!dataIntegrity.PostMigrationNeeded()) return;
                // Uniqueness goes before foreign keys, and PostMigrationFinish runs only if both
                // succeed; a failure goes to PostMigrationFail and is then rethrown with its stack
                // kept.
                try
                {
                    dataIntegrity.HandleUniqueness(context);
                    dataIntegrity.HandleForeignKeys(context);
                    dataIntegrity.PostMigrationFinish();
                }
                catch (Exception e)
                {
                    dataIntegrity.PostMigrationFail(e);
                    throw;
                }
            });
        }
    }
}
