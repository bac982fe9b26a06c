namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CE_VirtualProxyConfig : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CE_VirtualProxyConfig));
        
        string IMigrationMetadata.Id
        {
            get { return "202002051310425_CE_VirtualProxyConfig"; }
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
            AddColumn("dbo.VirtualProxyConfigs", "HasSecureAttributeHttps", c => c.Boolean(nullable: false));
            AddColumn("dbo.VirtualProxyConfigs", "SameSiteAttributeHttps", c => c.Int(nullable: false));
            AddColumn("dbo.VirtualProxyConfigs", "HasSecureAttributeHttp", c => c.Boolean(nullable: false));
            AddColumn("dbo.VirtualProxyConfigs", "SameSiteAttributeHttp", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.VirtualProxyConfigs", "SameSiteAttributeHttp");
            DropColumn("dbo.VirtualProxyConfigs", "HasSecureAttributeHttp");
            DropColumn("dbo.VirtualProxyConfigs", "SameSiteAttributeHttps");
            DropColumn("dbo.VirtualProxyConfigs", "HasSecureAttributeHttps");
        }
    }
}
