using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;  
using System.Resources;
using Repository.Core.Migrations.Data;

namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CF_VirtualProxyConfigs : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            var dataMigrator = DbDataMigratorFactory.Create<CF_VirtualProxyConfigs>(StandardColumnVersion.v20140826_InitialSchema);

            dataMigrator.Migrate("VirtualProxyConfigs", new IDataMigration[]
            {
                new DataMigration<string>("Prefix", prefix => prefix.ToLowerInvariant())
            });
            dataMigrator.RunPreMigration();
            dataMigrator.RunPostMigration(sql => Sql(sql));
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201604051111375_CF_VirtualProxyConfigs"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_VirtualProxyConfigs));
    }

}
