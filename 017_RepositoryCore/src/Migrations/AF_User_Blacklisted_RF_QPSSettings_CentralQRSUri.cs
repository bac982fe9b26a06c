/*
 * Splits the single Inactive flag on users into two new non-nullable boolean columns, and drops
 * CentralRepositoryUri from both proxy service settings tables. Up copies Inactive unchanged into
 * each new column. Down rebuilds Inactive as RemovedExternally OR Blacklisted, then removes those
 * columns. Each direction registers its data migrations before RunPreMigration, changes the
 * schema, and then emits the post-migration SQL through Sql.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Utilities;
using Repository.Core.Migrations.Data;

namespace Repository.Core.Migrations
{
    public partial class AF_User_Blacklisted_RF_QPSSettings_CentralQRSUri : DbMigration
    {
        public override void Up()
        {
            var migrator = DbDataMigratorFactory.Create<AF_User_Blacklisted_RF_QPSSettings_CentralQRSUri>(StandardColumnVersion.v20140826_InitialSchema);

            // The identity lambda passes the Inactive value through unchanged, so an inactive user
            // starts out both removed externally and blacklisted.
            migrator.Migrate("dbo.Users",
                new DataMigration<bool>("Inactive", "RemovedExternally", (inactive) => { return inactive; }));

            migrator.Migrate("dbo.Users",
                new DataMigration<bool>("Inactive", "Blacklisted", (inactive) => { return inactive; }));

            migrator.RunPreMigration();

            AddColumn("dbo.Users", "RemovedExternally", c => c.Boolean(nullable: false));
            AddColumn("dbo.Users", "Blacklisted", c => c.Boolean(nullable: false));
            // No data migration is registered for this column, so its values are lost and are not
            // restored by Down.
            DropColumn("dbo.ProxyServiceSettings", "CentralRepositoryUri");
            DropColumn("dbo.ProxyServiceSettingsTemplates", "CentralRepositoryUri");

            migrator.RunPostMigration(sql => Sql(sql));
        }
        
        public override void Down()
        {
            var migrator = DbDataMigratorFactory.Create<AF_User_Blacklisted_RF_QPSSettings_CentralQRSUri>(StandardColumnVersion.v20140826_InitialSchema);

            // Example: removedExternally false and blacklisted true gives Inactive true. Only
            // users with both flags false end up active.
            migrator.Migrate("dbo.Users",
                new DataMigration<bool>(
                    "Inactive",
                    new DataProvider<bool, bool, bool>(
                        new DataSelector<bool>("RemovedExternally"),
                        new DataSelector<bool>("Blacklisted"),
                        (removedExternally, blacklisted) => (removedExternally || blacklisted))));

            // Must run while RemovedExternally and Blacklisted still exist, because the DropColumn
            // calls below remove them.
            migrator.RunPreMigration();
            
            // The column is re-added as a nullable string with no values.
            AddColumn("dbo.ProxyServiceSettingsTemplates", "CentralRepositoryUri", c => c.String());
            AddColumn("dbo.ProxyServiceSettings", "CentralRepositoryUri", c => c.String());
            DropColumn("dbo.Users", "Blacklisted");
            DropColumn("dbo.Users", "RemovedExternally");

            migrator.RunPostMigration(sql => Sql(sql));
        }
    }
}
