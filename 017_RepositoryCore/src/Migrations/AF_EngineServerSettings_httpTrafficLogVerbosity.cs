/*
 * Adds a required integer HttpTrafficLogVerbosity column to EngineServiceSettings and drops it on
 * downgrade.
 */
namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AF_EngineServerSettings_httpTrafficLogVerbosity : DbMigration
    {
        public override void Up()
        {
            // The default of 0 fills the column for rows that already exist.
            AddColumn("dbo.EngineServiceSettings", "HttpTrafficLogVerbosity", c => c.Int(nullable: false, defaultValue: 0));
        }
        
        public override void Down()
        {
            DropColumn("dbo.EngineServiceSettings", "HttpTrafficLogVerbosity");
        }
    }
}
