/*
 * Up adds a nullable Key string with no length limit to dbo.Licenses and makes Serial, Name and
 * Organization nullable, keeping their 100-character limit; Down reverses both.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AF_License_Key : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Licenses", "Key", c => c.String());
            AlterColumn("dbo.Licenses", "Serial", c => c.String(maxLength: 100));
            AlterColumn("dbo.Licenses", "Name", c => c.String(maxLength: 100));
            AlterColumn("dbo.Licenses", "Organization", c => c.String(maxLength: 100));
        }
        
        public override void Down()
        {
            // Restoring NOT NULL fails while any of these three columns holds a NULL written after
            // Up, so such rows must be filled first.
            AlterColumn("dbo.Licenses", "Organization", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("dbo.Licenses", "Name", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("dbo.Licenses", "Serial", c => c.String(nullable: false, maxLength: 100));
            DropColumn("dbo.Licenses", "Key");
        }
    }
}
