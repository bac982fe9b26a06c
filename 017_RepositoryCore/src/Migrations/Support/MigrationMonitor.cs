/*
 * Records a triggered database migration only when the entry assembly name starts with
 * "Repository": it logs an info line and sets the node configuration's DatabaseMigrated flag.
 */
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Logging;
using System;
using System.Data.Entity;
using System.Reflection;

namespace Repository.Core.Migrations.Support
{
    internal static class MigrationMonitor
    {
        public static void MigrationTriggered()
        {
            if (!IsEntryAssemblyRepository()) return;

            MigrationIoc.Using((INodeConfig nodeConfig, IQSLogManager logManager) =>
            {
                logManager.GetLogger(Facility.Repository, typeof(MigrationMonitor)).Info("Database migration triggered..");
                nodeConfig.DatabaseMigrated.Set(true);
            });
        }
        
        private static bool IsEntryAssemblyRepository()
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            // A null entry assembly, as when started from unmanaged code, counts as not
            // Repository.
            return entryAssembly != null && entryAssembly.FullName.StartsWith("Repository", StringComparison.OrdinalIgnoreCase);
        }
    }
}
