/*
 * Adds the ExecutionSessions table to the database schema as an Entity Framework code-first
 * migration, and removes it again on rollback. Up builds the table with a Guid primary key, audit
 * and status columns, and six optional Guid links to other tables, each backed by a foreign key
 * and an index. Down undoes exactly that, in reverse dependency order. The class also implements
 * IMigrationMetadata, supplying a fixed migration Id, a null Source and a Target model read from
 * embedded resources.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AE_ExecutionSession : DbMigration
    {
        public override void Up()
        {
            // The six *_ID columns are nullable, so a session row may reference none, one or
            // several of the linked tables; every non-key column except StatusCode (capped at 250
            // characters) and ModifiedBy is required.
            this.CreateTable(
                                    "dbo.ExecutionSessions",
                                    c => new
                                        {
                                                    ID = c.Guid(nullable: false),
                                                    StartTime = c.DateTime(nullable: false),
                                                    TimeoutMinutes = c.Int(nullable: false),
                                                    AttemptCount = c.Int(nullable: false),
                                                    StatusCode = c.String(maxLength: 250),
                                                    Deleted = c.Boolean(nullable: false),
                                                    CreatedAt = c.DateTime(nullable: false),
                                                    ModifiedAt = c.DateTime(nullable: false),
                                                    ModifiedDate = c.DateTime(nullable: false),
                                                    ModifiedBy = c.String(),
                                                    App_ID = c.Guid(),
                                                    ExecutingNode_ID = c.Guid(),
                                                    ExecutionResult_ID = c.Guid(),
                                                    ReloadTask_ID = c.Guid(),
                                                    UserSyncTask_ID = c.Guid(),
                                                    ExternalProgramTask_ID = c.Guid(),
                                        })
                                .PrimaryKey(t => t.ID)
                                .ForeignKey("dbo.Apps", t => t.App_ID)
                                .ForeignKey("dbo.SchedulerServices", t => t.ExecutingNode_ID)
                                .ForeignKey("dbo.ExecutionResults", t => t.ExecutionResult_ID)
                                .ForeignKey("dbo.ReloadTasks", t => t.ReloadTask_ID)
                                .ForeignKey("dbo.UserSyncTasks", t => t.UserSyncTask_ID)
                                .ForeignKey("dbo.ExternalProgramTasks", t => t.ExternalProgramTask_ID)
                                .Index(t => t.Deleted)
                                .Index(t => t.App_ID)
                                .Index(t => t.ExecutingNode_ID)
                                .Index(t => t.ExecutionResult_ID)
                                .Index(t => t.ReloadTask_ID)
                                .Index(t => t.UserSyncTask_ID)
                                .Index(t => t.ExternalProgramTask_ID);
                
            
        }
        
        /// <summary>
        /// Every call here names the same table, columns and referenced tables as Up, so renaming
        /// or adding a column in Up means changing the matching drop calls too.
        /// </summary>
        public override void Down()
        {
            // Foreign keys are removed first, before the indexes on their columns and before the
            // table itself.
            this.DropForeignKey("dbo.ExecutionSessions", "ExternalProgramTask_ID", "dbo.ExternalProgramTasks");
            this.DropForeignKey("dbo.ExecutionSessions", "UserSyncTask_ID", "dbo.UserSyncTasks");
            this.DropForeignKey("dbo.ExecutionSessions", "ReloadTask_ID", "dbo.ReloadTasks");
            this.DropForeignKey("dbo.ExecutionSessions", "ExecutionResult_ID", "dbo.ExecutionResults");
            this.DropForeignKey("dbo.ExecutionSessions", "ExecutingNode_ID", "dbo.SchedulerServices");
            this.DropForeignKey("dbo.ExecutionSessions", "App_ID", "dbo.Apps");
            // Indexes are identified by their column list, which must match the single-column
            // indexes Up created, including the one on Deleted.
            this.DropIndex("dbo.ExecutionSessions", new[] { "ExternalProgramTask_ID" });
            this.DropIndex("dbo.ExecutionSessions", new[] { "UserSyncTask_ID" });
            this.DropIndex("dbo.ExecutionSessions", new[] { "ReloadTask_ID" });
            this.DropIndex("dbo.ExecutionSessions", new[] { "ExecutionResult_ID" });
            this.DropIndex("dbo.ExecutionSessions", new[] { "ExecutingNode_ID" });
            this.DropIndex("dbo.ExecutionSessions", new[] { "App_ID" });
            this.DropIndex("dbo.ExecutionSessions", new[] { "Deleted" });
            // Dropping the table last discards all stored execution session rows along with the
            // primary key.
            this.DropTable("dbo.ExecutionSessions");
        }
    }
}
