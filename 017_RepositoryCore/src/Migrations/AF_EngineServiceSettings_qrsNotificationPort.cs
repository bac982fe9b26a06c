/*
 * Adds a required integer QrsHttpNotificationPort column to EngineServiceSettings; Down drops it.
 */
namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AF_EngineServiceSettings_qrsNotificationPort : DbMigration
    {
        public override void Up()
        {
            // The default of 4748 fills the non-nullable column in rows that already exist.
            AddColumn("dbo.EngineServiceSettings", "QrsHttpNotificationPort", c => c.Int(nullable: false, defaultValue: 4748));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EngineServiceSettings", "QrsHttpNotificationPort");
        }
    }
}
