/*
 * Combines data and schema changes for failover. Up registers two column value moves with a data
 * migrator and runs its pre step. It then renames FailoverLocks to Locks, adds four non-nullable
 * columns and runs the post step through Sql. Down drops those columns and restores the old table
 * name.
 */
namespace Repository.Core.Migrations
{
    using Data;
    using Garvovex.Sense.ExtendedFramework;
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AutomaticFailover : DbMigration
    {
        public override void Up()
        {
            var migrator = DbDataMigratorFactory.Create<AutomaticFailover>(StandardColumnVersion.v20140826_InitialSchema);

            // Each registration names a table, two columns and a value function. Both lambdas
            // ignore their argument and yield DateTimeUtilities.SQLMinValue for Heartbeat and 10
            // for FailoverTimeout.
            migrator.Migrate("ServiceStatus",
                new DataMigration<DateTime>("Timestamp", "Heartbeat", _ => DateTimeUtilities.SQLMinValue));

            migrator.Migrate("ServiceClusterSettingsSharedPersistenceProperties",
                new DataMigration<int>("SSLPort", "FailoverTimeout", _ => 10));

            migrator.RunPreMigration();

            // The rename must come before the Locks AddColumn calls, which use the new name.
            RenameTable("dbo.FailoverLocks", "Locks");
            AddColumn("dbo.ServiceClusterSettingsSharedPersistenceProperties", "FailoverTimeout", c => c.Int(nullable: false));
            AddColumn("dbo.ServiceStatus", "Heartbeat", c => c.DateTime(nullable: false, precision: 6));
            AddColumn("dbo.Locks", "LockType", c => c.Int(nullable: false));
            AddColumn("dbo.Locks", "Duration", c => c.Int(nullable: false));

            migrator.RunPostMigration(Sql);
        }
        
        public override void Down()
        {
            DropColumn("dbo.Locks", "Duration");
            DropColumn("dbo.Locks", "LockType");
            DropColumn("dbo.ServiceStatus", "Heartbeat");
            DropColumn("dbo.ServiceClusterSettingsSharedPersistenceProperties", "FailoverTimeout");
            RenameTable("dbo.Locks", "FailoverLocks");
        }

        /// <summary>
        /// Wraps base.Sql in a one-parameter method so it can be passed as a delegate to
        /// RunPostMigration.
        /// </summary>
        private void Sql(string sql)
        {
            base.Sql(sql);
        }
    }
}
