/*
 * Entity Framework migration that adds a DraftObject text column to dbo.AppObjects and changes
 * SourceObject from Guid to string. A data migrator wraps the schema change to carry the existing
 * SourceObject values across.
 */
using System;
using System.Data.Entity.Migrations;
using Repository.Core.Migrations.Data;

namespace Repository.Core.Migrations
{
    public partial class AF_AppObject_DraftObject_CF_AppObject_SourceObject : DbMigration
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AF_AppObject_DraftObject_CF_AppObject_SourceObject));

        public override void Up()
        {
            IDbDataMigrator dbDataMigrator = DbDataMigratorFactory.Create<AF_AppObject_DraftObject_CF_AppObject_SourceObject>(StandardColumnVersion.v20140826_InitialSchema);

            // Guid.Empty becomes empty text, and any other Guid becomes its standard hyphenated
            // string.
            dbDataMigrator.Migrate("dbo.AppObjects",
                new DataMigration<Guid, string>("SourceObject", g => g == Guid.Empty ? string.Empty : g.ToString())
            );
            // Runs before the AddColumn and AlterColumn steps, and is paired with RunPostMigration
            // after them.
            dbDataMigrator.RunPreMigration();

            AddColumn("dbo.AppObjects", "DraftObject", c => c.String());
            AlterColumn("dbo.AppObjects", "SourceObject", c => c.String());

            // Post-migration SQL goes through this migration's Sql method.
            dbDataMigrator.RunPostMigration(sql => this.Sql(sql));
        }

        /// <summary>
        /// Undoes the schema changes only, without a data migrator pass.
        /// </summary>
        public override void Down()
        {
            AlterColumn("dbo.AppObjects", "SourceObject", c => c.Guid(nullable: false));
            DropColumn("dbo.AppObjects", "DraftObject");
        }
        

        private void err(string sql)
        {
            Sql(sql,false);
        }
    }
}
