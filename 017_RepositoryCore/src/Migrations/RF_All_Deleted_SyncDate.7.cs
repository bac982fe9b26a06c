namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class RF_All_Deleted_SyncDate : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Users", "DeletedSyncDate", c => c.DateTime(nullable: false, precision: 6));
            AddColumn("dbo.Users", "IsDeletedOnPrem", c => c.Boolean(nullable: false));
            AddColumn("dbo.UserSyncTasks", "DeletedSyncDate", c => c.DateTime(nullable: false, precision: 6));
            AddColumn("dbo.UserSyncTasks", "IsDeletedOnPrem", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.UserSyncTasks", "IsDeletedOnPrem");
            DropColumn("dbo.UserSyncTasks", "DeletedSyncDate");
            DropColumn("dbo.Users", "IsDeletedOnPrem");
            DropColumn("dbo.Users", "DeletedSyncDate");
        }
    }
}
