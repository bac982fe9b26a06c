using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;
using System.IO;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AF_EngineServiceSettings_DocumentDirectory : DbMigration, IMigrationMetadata
    {

        public static string GetDefaultEngineAppsDirectory()
        {
            return Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData), "Garvovex", "Sense", "Apps");
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_EngineServiceSettings_DocumentDirectory));

        public override void Up()
        {
            var dataMigrator = Data.DbDataMigratorFactory.Create<AF_EngineServiceSettings_DocumentDirectory>(Data.StandardColumnVersion.v20140826_InitialSchema);

            dataMigrator.Migrate("EngineServiceSettings", new Data.IDataMigration[] {
                new Data.DataMigration<String>("TableFilesDirectory", "DocumentDirectory", x => GetDefaultEngineAppsDirectory())
            });
            dataMigrator.RunPreMigration();

            AddColumn("dbo.EngineServiceSettings", "DocumentDirectory", c => c.String(nullable: false));

            dataMigrator.RunPostMigration(sql => Sql(sql));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EngineServiceSettings", "DocumentDirectory");
        }

        string IMigrationMetadata.Id
        {
            get { return "201512180817430_AF_EngineServiceSettings_DocumentDirectory"; }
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
