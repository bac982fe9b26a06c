using Garvovex.Sense.ExtendedFramework;
using Repository.Core.Migrations.Data;
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Model;

namespace Repository.Core.Migrations
{
    public sealed partial class AF_LoginAccessUsage_AnalyzerTimeAccessUsage_UseStopTime : DbMigration
    {
        /// <summary>
        /// An estimate of the time period after which we can assume that a user with an Analyzer Time session that has no end to the session has made
        /// accidential choice to enter an empty username and we have lost track of him. For Login access usages the default values is 0 minutes, since 
        /// with Login sesssions we cannot have sessions without end, unless the user has connects as "login$nouser" to Web Socket Server.
        /// </summary>
        private static readonly TimeSpan _defaultDuration = TimeSpan.FromMinutes(6.0);

        public override void Up()
        {
            IDbDataMigrator dataMigrator = DbDataMigratorFactory.Create<AF_LoginAccessUsage_AnalyzerTimeAccessUsage_UseStopTime>();
            // Rows whose start is the SQL minimum date keep that value, so they are not moved six
            // minutes past it; e.g. a start of 10:00 gets a stop of 10:06.
            Func<DateTime, DateTime> incrementForDefaultDuration = useStartTime =>
                useStartTime == DateTimeUtilities.SQLMinValue ? DateTimeUtilities.SQLMinValue : useStartTime + _defaultDuration;

            dataMigrator.Migrate("LicenseAnalyzerTimeAccessUsages", new DataMigration<DateTime>("UseStartTime", "UseStopTime", incrementForDefaultDuration));
            dataMigrator.Migrate("LicenseLoginAccessUsages", new DataMigration<DateTime>("UseStartTime", "UseStopTime", incrementForDefaultDuration));

            // Pre-migration runs before the columns are added, and the columns are non-nullable,
            // so existing rows need values supplied by the migrator.
            dataMigrator.RunPreMigration();
            AddColumn("dbo.LicenseAnalyzerTimeAccessUsages", "UseStopTime", c => c.DateTime(nullable: false, precision: 6));
            AddColumn("dbo.LicenseLoginAccessUsages", "UseStopTime", c => c.DateTime(nullable: false, precision: 6));
            // Post-migration SQL goes through Sql() so it runs in this migration's transaction,
            // after both columns exist; running it earlier would hit missing columns.
            dataMigrator.RunPostMigration(sql => Sql(sql, /*suppressTransaction*/ false));
        }
        
        public override void Down()
        {
            // Drops both columns, which discards all stop times stored since the upgrade.
            DropColumn("dbo.LicenseLoginAccessUsages", "UseStopTime");
            DropColumn("dbo.LicenseAnalyzerTimeAccessUsages", "UseStopTime");
        }
    }
}
