/*
 * Adds a required HostName string column to dbo.LocalConfigs and fills it with the DNS machine
 * name found for localhost, wrapping the column change in a data migrator's pre- and
 * post-migration steps.
 */
namespace Repository.Core.Migrations
{
    using Data;
    using System;
    using System.Data.Entity.Migrations;
    using Garvovex.Sense.Communication.Security.Certificates;
    using Support;
    
    public partial class AF_LocalConfig_HostName : DbMigration
    {
        public override void Up()
        {
            var hostName = "";
            try
            {
                // Any exception from this lookup is swallowed by the empty catch, so hostName
                // keeps its initial value and the migration carries on.
                hostName = MigrationIoc.Using<IDnsHandler, string>(dnsHandler => dnsHandler.FindDnsMachineForLocalhost());
            }
            catch {}

            var migrator = DbDataMigratorFactory.Create<AF_LocalConfig_HostName>();
            migrator.Migrate("dbo.LocalConfigs", 
                    new DataMigration<string>("Key", "HostName", (_) => hostName)
                    );
            migrator.RunPreMigration();
            
            AddColumn("dbo.LocalConfigs", "HostName", c => c.String(nullable: false));
            
            migrator.RunPostMigration(sql => Sql(sql));
        }
        
        public override void Down()
        {
            DropColumn("dbo.LocalConfigs", "HostName");
        }
    }
}
