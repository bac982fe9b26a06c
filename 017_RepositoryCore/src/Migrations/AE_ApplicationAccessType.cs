using System;
using System.Data.Entity.Migrations;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_ApplicationAccessType : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AE_ApplicationAccessType));
        
        string IMigrationMetadata.Id
        {
            get { return "201511091440373_AE_ApplicationAccessType"; }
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
                "dbo.LicenseApplicationAccessTypes",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        DateModified = c.DateTime(nullable: false),
                        DateDeleted = c.DateTime(nullable: false),
                        AccessType = c.String(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Blacklisted = c.Boolean(nullable: false),
                        User_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Users", t => t.User_ID)
                .Index(t => t.Deleted)
                .Index(t => t.User_ID);
            
            CreateTable(
                "dbo.LicenseApplicationAccessUsages",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        DateModified = c.DateTime(nullable: false),
                        DateDeleted = c.DateTime(nullable: false),
                        UserDirectory = c.String(nullable: false),
                        UserId = c.String(nullable: false),
                        ConnectionDate = c.DateTime(nullable: false),
                        DisconnectDate = c.DateTime(nullable: false),
                        SessionId = c.String(nullable: false),
                        ServerNodeConfigurationId = c.String(maxLength: 40),
                        ApplicationAccessType_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.LicenseApplicationAccessTypes", t => t.ApplicationAccessType_ID)
                .Index(t => t.Deleted)
                .Index(t => t.ServerNodeConfigurationId)
                .Index(t => t.ApplicationAccessType_ID);
            
            CreateTable(
                "dbo.LicenseApplicationAccessGroups",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        DateModified = c.DateTime(nullable: false),
                        DateDeleted = c.DateTime(nullable: false),
                        UserDirectory = c.String(nullable: false),
                        GroupName = c.String(maxLength: 255),
                    })
                .PrimaryKey(t => t.ID)
                .Index(t => t.Deleted);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.LicenseApplicationAccessTypes", "User_ID", "dbo.Users");
            DropForeignKey("dbo.LicenseApplicationAccessUsages", "ApplicationAccessType_ID", "dbo.LicenseApplicationAccessTypes");
            DropIndex("dbo.LicenseApplicationAccessGroups", new[] { "Deleted" });
            DropIndex("dbo.LicenseApplicationAccessUsages", new[] { "ApplicationAccessType_ID" });
            DropIndex("dbo.LicenseApplicationAccessUsages", new[] { "ServerNodeConfigurationId" });
            DropIndex("dbo.LicenseApplicationAccessUsages", new[] { "Deleted" });
            DropIndex("dbo.LicenseApplicationAccessTypes", new[] { "User_ID" });
            DropIndex("dbo.LicenseApplicationAccessTypes", new[] { "Deleted" });
            DropTable("dbo.LicenseApplicationAccessGroups");
            DropTable("dbo.LicenseApplicationAccessUsages");
            DropTable("dbo.LicenseApplicationAccessTypes");
        }
    }
}
