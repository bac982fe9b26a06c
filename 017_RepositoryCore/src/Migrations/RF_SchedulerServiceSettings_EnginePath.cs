/*
 * Removes the EnginePath column from both scheduler service settings tables. Down re-adds it as a
 * nullable string of up to 256 characters.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Utilities;

namespace Repository.Core.Migrations
{
    public partial class RF_SchedulerServiceSettings_EnginePath : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.SchedulerServiceSettings", "EnginePath");
            DropColumn("dbo.SchedulerServiceSettingsTemplates", "EnginePath");
        }
        
        public override void Down()
        {
            // The column comes back empty, because Up kept none of the dropped values.
            AddColumn("dbo.SchedulerServiceSettingsTemplates", "EnginePath", c => c.String(maxLength: 256));
            AddColumn("dbo.SchedulerServiceSettings", "EnginePath", c => c.String(maxLength: 256));
        }
    }
}
