/*
 * Adds a required integer LogOn column to the DataConnections table; Down drops it, so its values
 * are lost on rollback.
 */
namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AF_DataConnection_LogOn : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.DataConnections", "LogOn", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.DataConnections", "LogOn");
        }
    }
}
