/*
 * Schema migration that adds BlobId, Size and FileName columns to the StaticContentReferences and
 * TempContents tables and makes their DataLocation column optional. Down undoes each step of Up in
 * reverse order.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace Repository.Core.Migrations
{
    public sealed partial class AF_StaticContentReferenceBase_BlobId : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            // BlobId and Size are non-nullable, so every existing row needs a value when they are
            // added, while FileName is left nullable.
            AddColumn("dbo.StaticContentReferences", "BlobId", c => c.Guid(nullable: false));
            AddColumn("dbo.StaticContentReferences", "Size", c => c.Long(nullable: false));
            AddColumn("dbo.StaticContentReferences", "FileName", c => c.String());
            AddColumn("dbo.TempContents", "BlobId", c => c.Guid(nullable: false));
            AddColumn("dbo.TempContents", "Size", c => c.Long(nullable: false));
            AddColumn("dbo.TempContents", "FileName", c => c.String());
            // Dropping the NOT NULL rule lets rows exist without a DataLocation value.
            AlterColumn("dbo.StaticContentReferences", "DataLocation", c => c.String());
            AlterColumn("dbo.TempContents", "DataLocation", c => c.String());
        }

        public override void Down()
        {
            // Making DataLocation non-nullable again requires every row to have a value.
            AlterColumn("dbo.TempContents", "DataLocation", c => c.String(nullable: false));
            AlterColumn("dbo.StaticContentReferences", "DataLocation", c => c.String(nullable: false));
            DropColumn("dbo.TempContents", "FileName");
            DropColumn("dbo.TempContents", "Size");
            DropColumn("dbo.TempContents", "BlobId");
            DropColumn("dbo.StaticContentReferences", "FileName");
            DropColumn("dbo.StaticContentReferences", "Size");
            DropColumn("dbo.StaticContentReferences", "BlobId");
        }
    }
}
