/*
 * An Entity Framework migration that adds a nullable, unlimited-length string column
 * CustomSettings to dbo.EngineServiceSettings, and drops it with its data on rollback.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_EngineServiceSettings_CustomSettings : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.EngineServiceSettings", "CustomSettings", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.EngineServiceSettings", "CustomSettings");
        }
    }
}
