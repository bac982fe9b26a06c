/*
 * Resolves data migrators for a migration type from the Autofac scope in MigrationIoc.
 */
using System;
using Autofac;
using Repository.Core.Migrations.Support;

namespace Repository.Core.Migrations.Data
{
    internal static class DbDataMigratorFactory
    {
        public static StandardColumnVersion StandardColumnVersion { get; set; } =
            StandardColumnVersion.v20170621_DeletedAndSyncDateRemoved;

        /// <summary>
        /// An explicit version wins; otherwise the shared static StandardColumnVersion is passed to
        /// the resolved factory delegate, so changing that property affects every later call that
        /// omits a version.
        /// </summary>
        public static IDbDataMigrator Create<TDbMigration>(StandardColumnVersion? standardColumnVersion = null)
            where TDbMigration : System.Data.Entity.Migrations.DbMigration =>
            MigrationIoc.LifetimeScope.Resolve<Func<StandardColumnVersion, IDbDataMigrator<TDbMigration>>>()
                (standardColumnVersion ?? StandardColumnVersion);
    }
}
