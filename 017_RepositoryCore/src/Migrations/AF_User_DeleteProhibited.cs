/*
 * Adds a required Boolean DeleteProhibited column to dbo.Users, and Down drops it again, reversing
 * Up.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_User_DeleteProhibited : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Users", "DeleteProhibited", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Users", "DeleteProhibited");
        }
    }
}
