using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AF_VirtualProxyConfig_SamlAttributeSigningAlgorithm : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_VirtualProxyConfig_SamlAttributeSigningAlgorithm));

        public override void Up()
        {
            AddColumn("dbo.VirtualProxyConfigs", "SamlAttributeSigningAlgorithm", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.VirtualProxyConfigs", "SamlAttributeSigningAlgorithm");
        }

        string IMigrationMetadata.Id
        {
            get { return "201512021328346_AF_VirtualProxyConfig_SamlAttributeSigningAlgorithm"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
