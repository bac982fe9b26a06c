/*
 * Adds two required columns, FileReferenceID and ScriptLogAvailable, to ExecutionResults, and
 * drops them in reverse order on rollback.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_FileReferenceID_ScriptLogAvailable : DbMigration
    {
        public override void Up()
        {
            // Both new columns are non-nullable, so rows already present receive the column type's
            // default value.
            AddColumn("dbo.ExecutionResults", "FileReferenceID", c => c.Guid(nullable: false));
            AddColumn("dbo.ExecutionResults", "ScriptLogAvailable", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ExecutionResults", "ScriptLogAvailable");
            DropColumn("dbo.ExecutionResults", "FileReferenceID");
        }
    }
}
