/*
 * Adds a LogicalPath string column to the static content reference and temp content tables, and
 * registers value conversions with a data migrator. The conversions are registered first, then
 * RunPreMigration runs, then the schema changes, and finally the migrator's post-migration SQL is
 * emitted through Sql. StripQuery and Encode are the conversion functions handed to the migrator.
 * Down drops both new columns and restores no data.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Utilities;
using System.Text.RegularExpressions;
using System.Web;
using Repository.Core.Migrations.Data;

namespace Repository.Core.Migrations
{
    public partial class AF_StaticContentReferenceBase_logicalPath_CF_StaticContentReferenceBase_externalPath : DbMigration
    {
        public override void Up()
        {
            // The migrator is built against the initial-schema column version, and every
            // conversion must be registered on it before RunPreMigration.
            var migrator = DbDataMigratorFactory.Create<AF_StaticContentReferenceBase_logicalPath_CF_StaticContentReferenceBase_externalPath>(StandardColumnVersion.v20140826_InitialSchema);

            // Two migrations on the same table: a plain ExternalPath/LogicalPath mapping, and a
            // second ExternalPath migration with Encode as its transform.
            migrator.Migrate("dbo.StaticContentReferences",
                new DataMigration<string>("ExternalPath", "LogicalPath"),
                new DataMigration<string>("ExternalPath", Encode));

            // The temp content table gets only the ExternalPath/LogicalPath mapping, filtered
            // through StripQuery.
            migrator.Migrate("dbo.TempContents",
                new DataMigration<string>("ExternalPath", "LogicalPath", StripQuery));

            // Must run before AddColumn so the pre-migration step sees the schema before the new
            // columns exist.
            migrator.RunPreMigration();

            AddColumn("dbo.StaticContentReferences", "LogicalPath", c => c.String());
            AddColumn("dbo.TempContents", "LogicalPath", c => c.String());

            // The post-migration SQL is passed to this migration's Sql, so it runs after the
            // AddColumn operations above.
            migrator.RunPostMigration(sql => Sql(sql));
        }

        /// <summary>
        /// Example: "img/a.png?v=3" becomes "img/a.png". A null path becomes an empty string, and a
        /// path without '?' is returned unchanged.
        /// </summary>
        private static string StripQuery(string path)
        {
            if (path == null)
                return string.Empty;
            if (path.IndexOf('?') > -1)
                return path.Substring(0, path.IndexOf('?'));
            return path;
        }

        private static string Encode(string path)
        {
            if (path == null)
                return string.Empty;
            // UrlEncode escapes the whole path, and the regex then turns "%2f" or "%2F" back into
            // "/". For example, "my dir/a b.png" becomes "my+dir/a+b.png".
            return System.Text.RegularExpressions.Regex.Replace(HttpUtility.UrlEncode(path), "%2f", "/",
                RegexOptions.IgnoreCase);
        }
        
        public override void Down()
        {
            DropColumn("dbo.TempContents", "LogicalPath");
            DropColumn("dbo.StaticContentReferences", "LogicalPath");
        }
    }
}
