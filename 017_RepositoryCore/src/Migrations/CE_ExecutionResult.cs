/*
 * Copies each execution result's log location and size from its linked FileReferences row into new
 * ExecutionResults columns. The data migrator is configured and its pre-migration step runs before
 * any schema change, while the old columns still exist. The post-migration step runs only after
 * the new columns exist, and its SQL is queued through Sql.
 */
using Repository.Core.Migrations.Data;
using System;
using System.Data.Entity.Migrations;

namespace Repository.Core.Migrations
{
    public partial class CE_ExecutionResult : DbMigration
    {
        public override void Up()
        {
            IDbDataMigrator dbDataMigrator = DbDataMigratorFactory.Create<CE_ExecutionResult>();
            // Only rows whose FileReferenceID is not Guid.Empty are migrated; both lambdas return
            // the selected value unchanged.
            dbDataMigrator.Migrate("ExecutionResults", new MigrationCondition<Guid>("FileReferenceID", ConditionOperator.NotEquals, Guid.Empty),
                new DataMigration<string>("ScriptLogLocation", new DataProvider<string, string>(new DataSelector<string>("FileReferences", "Location", new SingleReference("FileReferenceID", ReferringTable.Source)), (string location) =>
                {
                    return location;
                })),
                 new DataMigration<long>("ScriptLogSize", new DataProvider<long, long>(new DataSelector<long>("FileReferences", "Size", new SingleReference("FileReferenceID", ReferringTable.Source)), (long size) =>
                {
                    return size;
                })));
            dbDataMigrator.RunPreMigration();

            AddColumn("dbo.ExecutionResults", "ScriptLogLocation", c => c.String());
            AddColumn("dbo.ExecutionResults", "ScriptLogSize", c => c.Long(nullable: false));
            CreateIndex("dbo.ExecutionResults", "TaskID");
            CreateIndex("dbo.ExecutionResults", "Status");
            // ScriptLogAvailable is dropped only after the pre-migration step has run.
            DropColumn("dbo.ExecutionResults", "ScriptLogAvailable");

            // Each generated statement goes through Sql, so it runs as part of this migration
            // after the column and index operations.
            dbDataMigrator.RunPostMigration(sql => Sql(sql));
        }

        public override void Down()
        {
            // The restored ScriptLogAvailable column gets no data back, and dropping the two log
            // columns discards their migrated values.
            AddColumn("dbo.ExecutionResults", "ScriptLogAvailable", c => c.Boolean(nullable: false));
            DropIndex("dbo.ExecutionResults", new[] { "Status" });
            DropIndex("dbo.ExecutionResults", new[] { "TaskID" });
            DropColumn("dbo.ExecutionResults", "ScriptLogSize");
            DropColumn("dbo.ExecutionResults", "ScriptLogLocation");
        }
    }
}
