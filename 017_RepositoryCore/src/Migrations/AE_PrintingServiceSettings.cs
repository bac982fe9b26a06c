namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_PrintingServiceSettings : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_PrintingServiceSettings));
        
        string IMigrationMetadata.Id
        {
            get { return "201507310749041_AE_PrintingServiceSettings"; }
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
            var dbDataMigrator = global::Repository.Core.Migrations.Data.DbDataMigratorFactory.Create<AE_PrintingServiceSettings>(global::Repository.Core.Migrations.Data.StandardColumnVersion.v20140826_InitialSchema);
            dbDataMigrator.Migrate("ServerNodeConfigurations", new global::Repository.Core.Migrations.Data.MigrationCondition<bool>("IsCentral", global::Repository.Core.Migrations.Data.ConditionOperator.Equals, true),
                new global::Repository.Core.Migrations.Data.IDataMigration[] {
                    new global::Repository.Core.Migrations.Data.DataMigration<bool>("EngineEnabled", "PrintingEnabled", (printingEnabled) => {return true;})
                });
            dbDataMigrator.Migrate("PrintingServiceSettings", "PrintingServiceSettingsLogVerbosities",
                new global::Repository.Core.Migrations.Data.IDataMigration[] {
                    new global::Repository.Core.Migrations.Data.DataMigration<System.Guid>("ID", (x) => {return x;}),
                    new global::Repository.Core.Migrations.Data.DataMigration<bool>("Deleted", (x) => {return x;}),
                    new global::Repository.Core.Migrations.Data.DataMigration<System.DateTime>("CreatedDate", (x) => {return x;}),
                    new global::Repository.Core.Migrations.Data.DataMigration<System.DateTime>("ModifiedDate", (x) => {return x;}),
                    new global::Repository.Core.Migrations.Data.DataMigration<System.DateTime>("SyncDate", (x) => {return x;}),
                    new global::Repository.Core.Migrations.Data.DataMigration<string>("ModifiedByUserName", (x) => {return x;}),
                    new global::Repository.Core.Migrations.Data.DataMigration<int>("PrintingServiceLogLevel", "LogVerbosityAuditActivity", (x) => {return 4;}),
                    new global::Repository.Core.Migrations.Data.DataMigration<int>("PrintingServiceLogLevel", "LogVerbosityService", (x) => {return 4;})
                });
            dbDataMigrator.RunPreMigration();

            CreateTable(
                "dbo.PrintingServiceSettingsLogVerbosities",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        SyncDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(nullable: false, maxLength: 256, unicode: false),
                        LogVerbosityAuditActivity = c.Int(nullable: false),
                        LogVerbosityService = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.PrintingServiceSettings", t => t.ID)
                .Index(t => t.ID)
                .Index(t => t.Deleted);
            
            CreateTable(
                "dbo.PrintingServiceSettingsLogVerbosityTemplates",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        SyncDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(nullable: false, maxLength: 256, unicode: false),
                        LogVerbosityAuditActivity = c.Int(nullable: false),
                        LogVerbosityService = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.PrintingServiceSettingsTemplates", t => t.ID)
                .Index(t => t.ID)
                .Index(t => t.Deleted);
            
            AddColumn("dbo.ServerNodeConfigurations", "PrintingEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.PrintingServiceSettings", "WorkingSetSizeHiPct", c => c.Int(nullable: false));
            AddColumn("dbo.PrintingServiceSettingsTemplates", "WorkingSetSizeHiPct", c => c.Int(nullable: false));
            DropColumn("dbo.PrintingServiceSettings", "PrintingServiceLogLevel");
            DropColumn("dbo.PrintingServiceSettingsTemplates", "PrintingServiceLogLevel");
            dbDataMigrator.RunPostMigration(sql => Sql(sql));

        }
        
        public override void Down()
        {
            AddColumn("dbo.PrintingServiceSettingsTemplates", "PrintingServiceLogLevel", c => c.Int(nullable: false));
            AddColumn("dbo.PrintingServiceSettings", "PrintingServiceLogLevel", c => c.Int(nullable: false));
            DropForeignKey("dbo.PrintingServiceSettingsLogVerbosityTemplates", "ID", "dbo.PrintingServiceSettingsTemplates");
            DropForeignKey("dbo.PrintingServiceSettingsLogVerbosities", "ID", "dbo.PrintingServiceSettings");
            DropIndex("dbo.PrintingServiceSettingsLogVerbosityTemplates", new[] { "Deleted" });
            DropIndex("dbo.PrintingServiceSettingsLogVerbosityTemplates", new[] { "ID" });
            DropIndex("dbo.PrintingServiceSettingsLogVerbosities", new[] { "Deleted" });
            DropIndex("dbo.PrintingServiceSettingsLogVerbosities", new[] { "ID" });
            DropColumn("dbo.PrintingServiceSettingsTemplates", "WorkingSetSizeHiPct");
            DropColumn("dbo.PrintingServiceSettings", "WorkingSetSizeHiPct");
            DropColumn("dbo.ServerNodeConfigurations", "PrintingEnabled");
            DropTable("dbo.PrintingServiceSettingsLogVerbosityTemplates");
            DropTable("dbo.PrintingServiceSettingsLogVerbosities");
        }
    }
}
