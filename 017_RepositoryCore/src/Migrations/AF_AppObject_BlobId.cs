/*
 * Adds a nullable string blob id column to the AppDataSegments, AppInternals and AppObjects
 * tables; Down drops the same three.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_AppObject_BlobId : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AppDataSegments", "AppDataSegmentBlobId", c => c.String());
            AddColumn("dbo.AppInternals", "AppInternalBlobId", c => c.String());
            AddColumn("dbo.AppObjects", "AppObjectBlobId", c => c.String());
        }
        
        public override void Down()
        {
            // Columns are dropped in reverse order of Up, undoing the adds one by one.
            DropColumn("dbo.AppObjects", "AppObjectBlobId");
            DropColumn("dbo.AppInternals", "AppInternalBlobId");
            DropColumn("dbo.AppDataSegments", "AppDataSegmentBlobId");
        }
    }
}
