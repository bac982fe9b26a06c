namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AF_EngineServiceSettings_MaxCoreMask : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_EngineServiceSettings_MaxCoreMask));
        
        string IMigrationMetadata.Id
        {
            get { return "201505181045143_AF_EngineServiceSettings_MaxCoreMask"; }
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
            AddColumn("dbo.EngineServiceSettings", "MaxCoreMaskPersisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettings", "MaxCoreMaskHiPersisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp1Persisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp1HiPersisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp2Persisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp2HiPersisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp3Persisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp3HiPersisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskPersisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskHiPersisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp1Persisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp1HiPersisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp2Persisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp2HiPersisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp3Persisted", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp3HiPersisted", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp3HiPersisted");
            DropColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp3Persisted");
            DropColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp2HiPersisted");
            DropColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp2Persisted");
            DropColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp1HiPersisted");
            DropColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskGrp1Persisted");
            DropColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskHiPersisted");
            DropColumn("dbo.EngineServiceSettingsTemplates", "MaxCoreMaskPersisted");
            DropColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp3HiPersisted");
            DropColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp3Persisted");
            DropColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp2HiPersisted");
            DropColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp2Persisted");
            DropColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp1HiPersisted");
            DropColumn("dbo.EngineServiceSettings", "MaxCoreMaskGrp1Persisted");
            DropColumn("dbo.EngineServiceSettings", "MaxCoreMaskHiPersisted");
            DropColumn("dbo.EngineServiceSettings", "MaxCoreMaskPersisted");
        }
    }
}
