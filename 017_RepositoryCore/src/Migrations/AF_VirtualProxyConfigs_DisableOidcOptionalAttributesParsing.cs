namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AF_VirtualProxyConfigs_DisableOidcOptionalAttributesParsing : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_VirtualProxyConfigs_DisableOidcOptionalAttributesParsing));

        string IMigrationMetadata.Id => "202103010927325_AF_VirtualProxyConfigs_DisableOidcOptionalAttributesParsing";

        string IMigrationMetadata.Source => null;

        string IMigrationMetadata.Target => Resources.GetString("Target");

        public override void Up()
        {
            AddColumn("dbo.VirtualProxyConfigs", "DisableOidcOptionalAttributesParsing", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.VirtualProxyConfigs", "DisableOidcOptionalAttributesParsing");
        }
    }
}
