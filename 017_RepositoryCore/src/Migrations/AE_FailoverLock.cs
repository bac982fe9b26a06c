namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AE_FailoverLock : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.FailoverLocks",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(nullable: false, precision: 6),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        EditedDate = c.DateTime(nullable: false, precision: 6),
                        OwnerID = c.String(nullable: false),
                        TaskName = c.String(nullable: false, maxLength: 255),
                    })
                .PrimaryKey(t => t.ID)
                .Index(t => t.Deleted);
            
        }
        
        public override void Down()
        {
            DropIndex("dbo.FailoverLocks", new[] { "Deleted" });
            DropTable("dbo.FailoverLocks");
        }
    }
}
