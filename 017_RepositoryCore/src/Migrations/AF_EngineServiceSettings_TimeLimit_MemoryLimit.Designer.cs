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
    public sealed class AF_EngineServiceSettings_TimeLimit_MemoryLimit : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_EngineServiceSettings_TimeLimit_MemoryLimit));

        public override void Up()
        {
            var dataMigrator = Data.DbDataMigratorFactory.Create<AF_EngineServiceSettings_TimeLimit_MemoryLimit>(Data.StandardColumnVersion.v20140826_InitialSchema);

            dataMigrator.Migrate("EngineServiceSettings", new Data.IDataMigration[] {
                new Data.DataMigration<Int32>("AutosaveInterval", "ObjectTimeLimitSec", x => 60)
            });
            dataMigrator.Migrate("EngineServiceSettings", new Data.IDataMigration[] {
                new Data.DataMigration<Int32>("AutosaveInterval", "ExportTimeLimitSec", x => -1)
            });
            dataMigrator.Migrate("EngineServiceSettings", new Data.IDataMigration[] {
                new Data.DataMigration<Int32>("AutosaveInterval", "ReloadTimeLimitSec", x => -1)
            });

            
            dataMigrator.Migrate("EngineServiceSettings", new Data.IDataMigration[] {
                new Data.DataMigration<Int64>("AutosaveInterval", "HyperCubeMemoryLimit", x => 0)
            });
            dataMigrator.Migrate("EngineServiceSettings", new Data.IDataMigration[] {
                new Data.DataMigration<Int64>("AutosaveInterval", "ExportMemoryLimit", x => -1)
            });
            dataMigrator.Migrate("EngineServiceSettings", new Data.IDataMigration[] {
                new Data.DataMigration<Int64>("AutosaveInterval", "ReloadMemoryLimit", x => -1)
            });

            dataMigrator.RunPreMigration();


                AddColumn("dbo.EngineServiceSettings", "ObjectTimeLimitSec", c => c.Int(nullable: false));
                AddColumn("dbo.EngineServiceSettings", "ExportTimeLimitSec", c => c.Int(nullable: false));
                AddColumn("dbo.EngineServiceSettings", "ReloadTimeLimitSec", c => c.Int(nullable: false));
            
                AddColumn("dbo.EngineServiceSettings", "HyperCubeMemoryLimit", c => c.Long(nullable: false));
                AddColumn("dbo.EngineServiceSettings", "ExportMemoryLimit", c => c.Long(nullable: false));
                AddColumn("dbo.EngineServiceSettings", "ReloadMemoryLimit", c => c.Long(nullable: false));

            dataMigrator.RunPostMigration(sql => Sql(sql));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EngineServiceSettings", "ReloadMemoryLimit");
            DropColumn("dbo.EngineServiceSettings", "ExportMemoryLimit");
            DropColumn("dbo.EngineServiceSettings", "HyperCubeMemoryLimit");
            
            DropColumn("dbo.EngineServiceSettings", "ReloadTimeLimitSec");
            DropColumn("dbo.EngineServiceSettings", "ExportTimeLimitSec");      
            DropColumn("dbo.EngineServiceSettings", "ObjectTimeLimitSec");
        }

        string IMigrationMetadata.Id
        {
            get { return "201601071113099_AF_EngineServiceSettings_TimeLimit_MemoryLimit"; }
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
