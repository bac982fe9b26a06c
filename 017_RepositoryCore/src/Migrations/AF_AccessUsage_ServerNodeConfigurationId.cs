using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AF_AccessUsage_ServerNodeConfigurationId : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.LicenseLoginAccessUsages", "ServerNodeConfigurationId", c => c.String(maxLength: 40));
            AddColumn("dbo.LicenseLoginAccessUsageSessions", "ServerNodeConfigurationId", c => c.String(maxLength: 40));
            AddColumn("dbo.LicenseUserAccessUsages", "ServerNodeConfigurationId", c => c.String(maxLength: 40));
            CreateIndex("dbo.LicenseLoginAccessUsages", "ServerNodeConfigurationId");
            CreateIndex("dbo.LicenseLoginAccessUsageSessions", "ServerNodeConfigurationId");
            CreateIndex("dbo.LicenseUserAccessUsages", "ServerNodeConfigurationId");
        }
        
        public override void Down()
        {
            DropIndex("dbo.LicenseUserAccessUsages", new[] { "ServerNodeConfigurationId" });
            DropIndex("dbo.LicenseLoginAccessUsageSessions", new[] { "ServerNodeConfigurationId" });
            DropIndex("dbo.LicenseLoginAccessUsages", new[] { "ServerNodeConfigurationId" });
            DropColumn("dbo.LicenseUserAccessUsages", "ServerNodeConfigurationId");
            DropColumn("dbo.LicenseLoginAccessUsageSessions", "ServerNodeConfigurationId");
            DropColumn("dbo.LicenseLoginAccessUsages", "ServerNodeConfigurationId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201503181403222_AF_AccessUsage_ServerNodeConfigurationId"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_AccessUsage_ServerNodeConfigurationId));
    }
}
