/*
 * Replaces the ExecutionResultComplications table with an ExecutionResultDetails table linked to
 * ExecutionResults through a many-to-many join table, and adds an ExecutingNodeName column to
 * ExecutionResults. Up applies the change and Down reverses it in the opposite order. Neither
 * direction copies rows between the old and new tables, so any rows in a table that gets dropped
 * are lost.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ExecutionResult_GARVORA_Info : DbMigration
    {
        public override void Up()
        {
            // The old table's foreign key and both of its indexes are removed first; the table
            // itself is dropped at the end of Up.
            DropForeignKey("dbo.ExecutionResultComplications", "ExecutionResult_ID", "dbo.ExecutionResults");
            DropIndex("dbo.ExecutionResultComplications", new[] { "Deleted" });
            DropIndex("dbo.ExecutionResultComplications", new[] { "ExecutionResult_ID" });
            // Every column except FailedConditionName is required. The Deleted flag gets its own
            // index, as it had in the old table.
            CreateTable(
                "dbo.ExecutionResultDetails",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        ExecutionDateTime = c.DateTime(nullable: false),
                        FailedAutomationId = c.String(nullable: false),
                        FailedCondition = c.Int(nullable: false),
                        FailedConditionName = c.String(),
                        FailureDateTime = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .Index(t => t.Deleted);
            
            // The key is the pair of IDs, so a given detail and result can be linked only once.
            // Cascade delete on both keys removes the link rows when either side is deleted.
            CreateTable(
                "dbo.ExecutionResultDetailExecutionResults",
                c => new
                    {
                        ExecutionResultDetail_ID = c.Guid(nullable: false),
                        ExecutionResult_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ExecutionResultDetail_ID, t.ExecutionResult_ID })
                .ForeignKey("dbo.ExecutionResultDetails", t => t.ExecutionResultDetail_ID, cascadeDelete: true)
                .ForeignKey("dbo.ExecutionResults", t => t.ExecutionResult_ID, cascadeDelete: true)
                .Index(t => t.ExecutionResultDetail_ID)
                .Index(t => t.ExecutionResult_ID);
            
            // This is a nullable string, so existing ExecutionResults rows get null and no default
            // value is needed.
            AddColumn("dbo.ExecutionResults", "ExecutingNodeName", c => c.String());
            // Runs last, once its foreign key and indexes are already gone.
            DropTable("dbo.ExecutionResultComplications");
        }
        
        public override void Down()
        {
            // Recreates the old table, empty and with only its primary key. Its indexes and
            // foreign key are restored at the end, after the newer tables are gone.
            CreateTable(
                "dbo.ExecutionResultComplications",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        ExecutionStart = c.DateTime(nullable: false),
                        Message = c.String(nullable: false),
                        TaskID = c.Int(nullable: false),
                        ExecutionEnd = c.String(),
                        ExecutingNodeName = c.String(),
                        ExecutionResult_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            // The join table's foreign keys and the indexes of both new tables are removed before
            // those tables are dropped, reversing Up.
            DropForeignKey("dbo.ExecutionResultDetailExecutionResults", "ExecutionResult_ID", "dbo.ExecutionResults");
            DropForeignKey("dbo.ExecutionResultDetailExecutionResults", "ExecutionResultDetail_ID", "dbo.ExecutionResultDetails");
            DropIndex("dbo.ExecutionResultDetailExecutionResults", new[] { "ExecutionResult_ID" });
            DropIndex("dbo.ExecutionResultDetailExecutionResults", new[] { "ExecutionResultDetail_ID" });
            DropIndex("dbo.ExecutionResultDetails", new[] { "Deleted" });
            // Any values stored in this column are discarded with it.
            DropColumn("dbo.ExecutionResults", "ExecutingNodeName");
            DropTable("dbo.ExecutionResultDetailExecutionResults");
            DropTable("dbo.ExecutionResultDetails");
            // Restores the two indexes and the optional link to ExecutionResults.ID that Up
            // removed.
            CreateIndex("dbo.ExecutionResultComplications", "ExecutionResult_ID");
            CreateIndex("dbo.ExecutionResultComplications", "Deleted");
            AddForeignKey("dbo.ExecutionResultComplications", "ExecutionResult_ID", "dbo.ExecutionResults", "ID");
        }
    }
}
