namespace Repository.Core.Migrations
{
    using global::Repository.Core.Migrations.Data;
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CF_AppContent_App : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            var dataMigrator = DbDataMigratorFactory.Create<CF_AppContent_App>(StandardColumnVersion.v20140826_InitialSchema);
            dataMigrator.Migrate("AppContents"
                , new MigrationCondition<bool>("Deleted", ConditionOperator.Equals, true)
                , new DataMigration<object>("App_ID", (id) => null));
            dataMigrator.RunPreMigration();
            dataMigrator.RunPostMigration((sql) => this.Sql(sql));
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201509240813222_CF_AppContent_App"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_AppContent_App));
    }
}
