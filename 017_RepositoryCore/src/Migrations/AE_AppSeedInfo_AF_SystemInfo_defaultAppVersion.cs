#pragma warning disable 1591

namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_AppSeedInfo_AF_SystemInfo_defaultAppVersion : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_AppSeedInfo_AF_SystemInfo_defaultAppVersion));
        
        string IMigrationMetadata.Id
        {
            get { return "201505041450311_AE_AppSeedInfo_AF_SystemInfo_defaultAppVersion"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.AppSeedInfoes",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedTime = c.DateTime(nullable: false),
                        ModifiedTime = c.DateTime(nullable: false),
                        LastStatusTime = c.DateTime(nullable: false),
                        Version = c.String(nullable: false),
                        App_ID = c.Guid(nullable: false),
                        SeedVersion = c.String(nullable: false),
                        Pristine = c.Boolean(nullable: false),
                        Owner_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Apps", t => t.App_ID)
                .Index(t => t.Deleted)
                .Index(t => t.App_ID);
            
            AddColumn("dbo.SystemInfoes", "DefaultAppVersion", c => c.String());
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.AppSeedInfoes", "App_ID", "dbo.Apps");
            DropIndex("dbo.AppSeedInfoes", new[] { "App_ID" });
            DropIndex("dbo.AppSeedInfoes", new[] { "Deleted" });
            DropColumn("dbo.SystemInfoes", "DefaultAppVersion");
            DropTable("dbo.AppSeedInfoes");
        }
    }
}
#pragma warning restore 1591
