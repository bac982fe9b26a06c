/*
 * Moves heartbeat data off dbo.ServiceStatus into a new dbo.ServerNodeHeartbeats table. Up creates
 * the table, keyed by ID with an optional configuration link, then drops the old column. Down adds
 * the column back before removing the table's key, indexes and table.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AE_ServerNodeHeartbeat : DbMigration
    {
        public override void Up()
        {
            // ServerNodeConfiguration_ID lacks nullable: false, so a heartbeat row may reference
            // no configuration.
            CreateTable(
                "dbo.ServerNodeHeartbeats",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Created = c.DateTime(nullable: false, precision: 6),
                        Modified = c.DateTime(nullable: false, precision: 6),
                        Timestamp = c.DateTime(nullable: false, precision: 6),
                        Header = c.String(nullable: false),
                        Heartbeat = c.DateTime(nullable: false, precision: 6),
                        ServerNodeConfiguration_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.ServerNodeConfigurations", t => t.ServerNodeConfiguration_ID)
                .Index(t => t.Deleted)
                .Index(t => t.ServerNodeConfiguration_ID);
            
            // Values held in this column are lost, and nothing copies them into the new table.
            DropColumn("dbo.ServiceStatus", "Heartbeat");
        }
        
        public override void Down()
        {
            // Only the column's type and non-nullable rule come back, not its former values.
            AddColumn("dbo.ServiceStatus", "Heartbeat", c => c.DateTime(nullable: false, precision: 6));
            DropForeignKey("dbo.ServerNodeHeartbeats", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropIndex("dbo.ServerNodeHeartbeats", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.ServerNodeHeartbeats", new[] { "Deleted" });
            DropTable("dbo.ServerNodeHeartbeats");
        }
    }
}
