/*
 * Adds an optional DynamicColor text column of up to 100 characters to the Apps table, and drops
 * it on rollback.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_App_DynamicColor : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Apps", "DynamicColor", c => c.String(maxLength: 100));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Apps", "DynamicColor");
        }
    }
}
