/*
 * Adds a SelectionState text column and a required 64-bit SelectionStateHash column to
 * OdagRequests, and removes both on downgrade.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_OdagRequest_SelectionState_SelectionStateHash : DbMigration
    {
        public override void Up()
        {
            // String() with no arguments sets no maximum length, and the column accepts null.
            AddColumn("dbo.OdagRequests", "SelectionState", c => c.String());
            AddColumn("dbo.OdagRequests", "SelectionStateHash", c => c.Long(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.OdagRequests", "SelectionStateHash");
            DropColumn("dbo.OdagRequests", "SelectionState");
        }
    }
}
