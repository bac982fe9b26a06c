using System;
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
    public sealed class AF_ProxyServiceSettings_formAuthenticationTemplate_errorPageTemplate : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_ProxyServiceSettings_formAuthenticationTemplate_errorPageTemplate));

        public override void Up()
        {
            AddColumn("dbo.ProxyServiceSettings", "FormAuthenticationPageTemplate", c => c.String());
            AddColumn("dbo.ProxyServiceSettings", "ErrorPageTemplate", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ProxyServiceSettings", "ErrorPageTemplate");
            DropColumn("dbo.ProxyServiceSettings", "FormAuthenticationPageTemplate");
        }

        string IMigrationMetadata.Id
        {
            get { return "201601291006545_AF_ProxyServiceSettings_formAuthenticationTemplate_errorPageTemplate"; }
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
