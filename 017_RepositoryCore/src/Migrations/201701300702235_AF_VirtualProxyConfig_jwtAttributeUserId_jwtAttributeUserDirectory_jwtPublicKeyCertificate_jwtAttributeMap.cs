/*
 * Adds storage for JWT settings on virtual proxy configurations. Up creates a child table of
 * attribute map items, linked to VirtualProxyConfigs by a foreign key, and adds three JWT columns
 * to the parent table. Down removes the same objects in reverse order, so the schema returns to
 * its earlier shape.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AF_VirtualProxyConfig_jwtAttributeUserId_jwtAttributeUserDirectory_jwtPublicKeyCertificate_jwtAttributeMap : DbMigration
    {
        public override void Up()
        {
            // Each map item row points to its parent through VirtualProxyConfig_ID. The index on
            // Deleted and the index on that foreign key column are created together with the
            // table.
            CreateTable(
                "dbo.VirtualProxyConfigJwtAttributeMapItems",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Modified = c.DateTime(nullable: false, precision: 6),
                        Created = c.DateTime(nullable: false, precision: 6),
                        ModifiedByUserName = c.DateTime(nullable: false, precision: 6),
                        SourceAttribute = c.String(nullable: false),
                        TargetAttribute = c.String(nullable: false, maxLength: 255),
                        AttributeName = c.String(nullable: false, maxLength: 255),
                        Mandatory = c.Boolean(nullable: false),
                        VirtualProxyConfig_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.VirtualProxyConfigs", t => t.VirtualProxyConfig_ID)
                .Index(t => t.Deleted)
                .Index(t => t.VirtualProxyConfig_ID);
            
            // These three columns are added without nullable: false, so rows already in
            // VirtualProxyConfigs need no default value.
            AddColumn("dbo.VirtualProxyConfigs", "JwtAttributeUserId", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "JwtAttributeUserDirectory", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "JwtPublicKeyCertificate", c => c.String());
        }
        
        public override void Down()
        {
            // The foreign key and both indexes go first, then the parent columns, then the table,
            // undoing Up step by step.
            DropForeignKey("dbo.VirtualProxyConfigJwtAttributeMapItems", "VirtualProxyConfig_ID", "dbo.VirtualProxyConfigs");
            DropIndex("dbo.VirtualProxyConfigJwtAttributeMapItems", new[] { "VirtualProxyConfig_ID" });
            DropIndex("dbo.VirtualProxyConfigJwtAttributeMapItems", new[] { "Deleted" });
            DropColumn("dbo.VirtualProxyConfigs", "JwtPublicKeyCertificate");
            DropColumn("dbo.VirtualProxyConfigs", "JwtAttributeUserDirectory");
            DropColumn("dbo.VirtualProxyConfigs", "JwtAttributeUserId");
            DropTable("dbo.VirtualProxyConfigJwtAttributeMapItems");
        }
    }
}
