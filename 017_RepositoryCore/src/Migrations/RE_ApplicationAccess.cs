namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class RE_ApplicationAccess : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RE_ApplicationAccess));
        
        public override void Up()
        {
            DropForeignKey("dbo.LicenseApplicationAccessUsages", "ApplicationAccessType_ID", "dbo.LicenseApplicationAccessTypes");
            DropForeignKey("dbo.LicenseApplicationAccessTypes", "User_ID", "dbo.Users");
            DropIndex("dbo.LicenseApplicationAccessTypes", new[] { "Deleted" });
            DropIndex("dbo.LicenseApplicationAccessTypes", new[] { "User_ID" });
            DropIndex("dbo.LicenseApplicationAccessUsages", new[] { "Deleted" });
            DropIndex("dbo.LicenseApplicationAccessUsages", new[] { "ServerNodeConfigurationId" });
            DropIndex("dbo.LicenseApplicationAccessUsages", new[] { "ApplicationAccessType_ID" });
            DropIndex("dbo.LicenseApplicationAccessGroups", new[] { "Deleted" });
            DropTable("dbo.LicenseApplicationAccessTypes");
            DropTable("dbo.LicenseApplicationAccessUsages");
            DropTable("dbo.LicenseApplicationAccessGroups");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.LicenseApplicationAccessGroups",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.DateTime(nullable: false),
                        UserAccessName = c.String(nullable: false, maxLength: 255),
                        OwnerGroupId = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.LicenseApplicationAccessUsages",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.DateTime(nullable: false),
                        SessionId = c.String(nullable: false, maxLength: 40),
                        ServerNodeConfigurationId = c.Guid(),
                        UserId = c.String(maxLength: 40),
                        UserDirectory = c.String(maxLength: 40),
                        SessionStart = c.DateTime(nullable: false),
                        SessionExpire = c.DateTime(),
                        SessionStatus = c.Int(),
                        SessionEnd = c.DateTime(),
                        AppId = c.String(maxLength: 40),
                        ApplicationAccessType_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.LicenseApplicationAccessTypes",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.DateTime(nullable: false),
                        UserAccessName = c.String(nullable: false, maxLength: 255),
                        UserAccessSalt = c.String(nullable: false),
                        UserAccessStart = c.DateTime(nullable: false),
                        UserAccessEntitlementType = c.Int(),
                        UserAccessExpiry = c.DateTime(),
                        Blacklisted = c.Boolean(nullable: false),
                        LicenseKey_ID = c.Guid(),
                        User_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateIndex("dbo.LicenseApplicationAccessGroups", "Deleted");
            CreateIndex("dbo.LicenseApplicationAccessUsages", "ApplicationAccessType_ID");
            CreateIndex("dbo.LicenseApplicationAccessUsages", "ServerNodeConfigurationId");
            CreateIndex("dbo.LicenseApplicationAccessUsages", "Deleted");
            CreateIndex("dbo.LicenseApplicationAccessTypes", "User_ID");
            CreateIndex("dbo.LicenseApplicationAccessTypes", "Deleted");
            AddForeignKey("dbo.LicenseApplicationAccessTypes", "User_ID", "dbo.Users", "ID");
            AddForeignKey("dbo.LicenseApplicationAccessUsages", "ApplicationAccessType_ID", "dbo.LicenseApplicationAccessTypes", "ID");
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201603301109537_RE_ApplicationAccess"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
