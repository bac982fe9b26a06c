namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_EngineServerSettings_externalServicesLogVerbosity : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.EngineServiceSettings", "ExternalServicesLogVerbosity", c => c.Int(nullable: false, defaultValue: 0));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EngineServiceSettings", "ExternalServicesLogVerbosity");
        }
    }
}
