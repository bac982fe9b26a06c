/*
 * Widens AppObjects.Name from 256 to 2560 characters and narrows it back on downgrade.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CF_AppObject_Name : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.AppObjects", "Name", c => c.String(maxLength: 2560));
        }
        
        public override void Down()
        {
            // Names longer than 256 characters that were stored after Up won't fit once the column
            // is narrowed.
            AlterColumn("dbo.AppObjects", "Name", c => c.String(maxLength: 256));
        }
    }
}
