/*
 * Schema migration that adds an AnonymousOwnerUserId column to TempContents and removes it again
 * on rollback.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_TempContent_AnonymousOwnerUserId : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TempContents", "AnonymousOwnerUserId", c => c.String(maxLength: 255));
        }
        
        public override void Down()
        {
            // Dropping the column loses any owner ids already stored in it.
            DropColumn("dbo.TempContents", "AnonymousOwnerUserId");
        }
    }
}
