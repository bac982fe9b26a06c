using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Linq;
using System.Resources;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_AppStatus_AF_App_SavedInProductVersion_MigrationHash_AF_SystemInfo_ProductVersion : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.AppStatus",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Public_CreatedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        Value = c.String(nullable: false),
                        Revision = c.Int(nullable: false),
                        Nonce = c.Int(nullable: false),
                        UserSub = c.String(nullable: false),
                        App_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Apps", t => t.App_ID)
                .Index(t => t.Deleted)
                .Index(t => t.App_ID);
            
            AddColumn("dbo.Apps", "SavedInProductVersion", c => c.String(maxLength: 512));
            AddColumn("dbo.Apps", "MigrationHash", c => c.String(maxLength: 512));
            AddColumn("dbo.SystemInfoes", "ProductVersion", c => c.String(nullable: false));
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.AppStatus", "App_ID", "dbo.Apps");
            DropIndex("dbo.AppStatus", new[] { "App_ID" });
            DropIndex("dbo.AppStatus", new[] { "Deleted" });
            DropColumn("dbo.SystemInfoes", "ProductVersion");
            DropColumn("dbo.Apps", "MigrationHash");
            DropColumn("dbo.Apps", "SavedInProductVersion");
            DropTable("dbo.AppStatus");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201503041624231_AE_AppStatus_AF_App_SavedInProductVersion_MigrationHash_AF_SystemInfo_ProductVersion"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_AppStatus_AF_App_SavedInProductVersion_MigrationHash_AF_SystemInfo_ProductVersion));
    }
}
