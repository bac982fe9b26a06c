/*
 * Entity Framework migration that adds or removes the AppInternals table. Up creates the table
 * with its primary key, two foreign keys and three indexes. Down undoes those steps in reverse
 * order. The migration's Id and target model come from the IMigrationMetadata members in the other
 * part of this partial class.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AE_AppInternal : DbMigration
    {
        public override void Up()
        {
            // App_ID and File_ID are nullable Guids, so a row can exist without a linked App or
            // FileReference. ID, Deleted, the dates, Revision and the description column are
            // required.
            CreateTable(
                "dbo.AppInternals",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        ServerCreatedDate = c.DateTime(nullable: false),
                        ServerModifiedDate = c.DateTime(nullable: false),
                        EngineCreatedDate = c.DateTime(nullable: false),
                        Desciption = c.String(nullable: false),
                        CreatedBy = c.String(),
                        ModifiedBy = c.String(),
                        OwnerId = c.String(maxLength: 256),
                        GeneratedContent = c.String(),
                        SourceContent = c.String(),
                        Revision = c.Long(nullable: false),
                        App_ID = c.Guid(),
                        File_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Apps", t => t.App_ID)
                .ForeignKey("dbo.FileReferences", t => t.File_ID)
                .Index(t => t.Deleted)
                .Index(t => t.App_ID)
                .Index(t => t.File_ID);
            
        }
        
        public override void Down()
        {
            // Constraints are dropped first, then the three indexes, then the table, which
            // reverses the order in which Up added them.
            DropForeignKey("dbo.AppInternals", "File_ID", "dbo.FileReferences");
            DropForeignKey("dbo.AppInternals", "App_ID", "dbo.Apps");
            DropIndex("dbo.AppInternals", new[] { "File_ID" });
            DropIndex("dbo.AppInternals", new[] { "App_ID" });
            DropIndex("dbo.AppInternals", new[] { "Deleted" });
            DropTable("dbo.AppInternals");
        }
    }
}
