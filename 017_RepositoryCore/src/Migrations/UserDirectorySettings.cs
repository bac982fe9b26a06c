/*
 * Entity Framework migration that removes the 255-character limit from the Value column of both
 * settings tables in Up. Down puts that limit back, altering the tables in the reverse order of
 * Up.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UserDirectorySettings : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.UserDirectorySettings", "Value", c => c.String());
            AlterColumn("dbo.UserDirectorySettingsTemplates", "Value", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.UserDirectorySettingsTemplates", "Value", c => c.String(maxLength: 255));
            AlterColumn("dbo.UserDirectorySettings", "Value", c => c.String(maxLength: 255));
        }
    }
}
