/*
 * Adds two required columns to dbo.SchemaEvents: TimeZone, at most 100 characters with default
 * "UTC", and DaylightSavingTime, an int defaulting to 0, so existing rows receive values.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_SchemaEvent_TimeZone_DaylightSavingTime : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.SchemaEvents", "TimeZone", c => c.String(nullable: false, maxLength: 100, defaultValue: "UTC"));
            AddColumn("dbo.SchemaEvents", "DaylightSavingTime", c => c.Int(nullable: false, defaultValue: 0));
        }
        
        public override void Down()
        {
            DropColumn("dbo.SchemaEvents", "DaylightSavingTime");
            DropColumn("dbo.SchemaEvents", "TimeZone");
        }
    }
}
