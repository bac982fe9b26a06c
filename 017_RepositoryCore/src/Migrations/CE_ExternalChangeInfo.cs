/*
 * Entity Framework code-first migration that deletes the ExternalChangeInfoes table on upgrade and
 * rebuilds it, together with its index on Deleted, on downgrade. The two directions run their
 * steps in opposite order. Down recreates only the schema, so the table comes back empty.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CE_ExternalChangeInfo : DbMigration
    {
        public override void Up()
        {
            // The index goes first because it is built on a column of the table dropped next.
            DropIndex("dbo.ExternalChangeInfoes", new[] { "Deleted" });
            DropTable("dbo.ExternalChangeInfoes");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.ExternalChangeInfoes",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Created = c.DateTime(nullable: false, precision: 6),
                        Modified = c.DateTime(nullable: false, precision: 6),
                        Payload = c.DateTime(nullable: false, precision: 6),
                        Description = c.String(nullable: false),
                        InsertSequenceNumber = c.Int(nullable: false),
                        Operation = c.String(nullable: false),
                        ReferenceID = c.Guid(nullable: false),
                        Type = c.String(nullable: false),
                        EntityAsString = c.String(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // This runs after CreateTable because the index needs the Deleted column to exist.
            CreateIndex("dbo.ExternalChangeInfoes", "Deleted");
        }
    }
}
