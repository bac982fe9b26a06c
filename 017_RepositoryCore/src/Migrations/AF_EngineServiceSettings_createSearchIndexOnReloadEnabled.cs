/*
 * Adds a non-nullable Boolean column CreateSearchIndexOnReloadEnabled to dbo.EngineServiceSettings
 * in Up, and Down drops that column again to restore the earlier schema.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_EngineServiceSettings_createSearchIndexOnReloadEnabled : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.EngineServiceSettings", "CreateSearchIndexOnReloadEnabled", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EngineServiceSettings", "CreateSearchIndexOnReloadEnabled");
        }
    }
}
