/*
 * Adds two required Guid columns, SourceAppId and TargetAppId, to the Apps table on upgrade and
 * removes them on downgrade.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_App_SourceAppId_TargetAppId : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Apps", "SourceAppId", c => c.Guid(nullable: false));
            AddColumn("dbo.Apps", "TargetAppId", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            // Drops the columns in reverse order of Up.
            DropColumn("dbo.Apps", "TargetAppId");
            DropColumn("dbo.Apps", "SourceAppId");
        }
    }
}
