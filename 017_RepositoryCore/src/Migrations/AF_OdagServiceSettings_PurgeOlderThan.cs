namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_OdagServiceSettings_PurgeOlderThan : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.OdagServiceSettings", "PurgeOlderThan", c => c.Int(nullable: false, defaultValue: 90));
        }
        
        public override void Down()
        {
            DropColumn("dbo.OdagServiceSettings", "PurgeOlderThan");
        }
    }
}
