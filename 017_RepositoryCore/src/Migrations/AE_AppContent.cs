/*
 * Adds an AppContents table owned by Apps and a link table joining it to StaticContentReferences,
 * and moves rows from Apps into AppContents through a data migrator. Up runs the migrator's
 * pre-migration step before any schema change and its post-migration step after the new tables
 * exist, so both must stay at the ends. It also renames three existing link tables and rebuilds
 * their composite keys with the column order reversed. Down undoes the schema changes in reverse
 * order.
 */
using System;
using Repository.Core.Migrations.Data;

namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AE_AppContent : DbMigration
    {
        public override void Up()
        {
            // The migrator is built for this migration type against the column layout named by
            // StandardColumnVersion.v20140826_InitialSchema.
            var migrator = DbDataMigratorFactory.Create<AE_AppContent>(StandardColumnVersion.v20140826_InitialSchema);

            // Registers the Apps-to-AppContents copy: each target ID comes from Guid.NewGuid()
            // instead of the source value, while the source ID is carried unchanged into App_ID,
            // linking each new row back to its App.
            migrator.Migrate("Apps", "AppContents", false, new DataMigration<Guid>("ID", id => Guid.NewGuid()), new DataMigration<Guid>("ID", "App_ID", id => id));

            migrator.RunPreMigration();

            // Primary keys are dropped before the renames and re-added once the new tables exist,
            // so the key constraints are rebuilt under the new table names.
            DropPrimaryKey("dbo.StaticContentReferenceFileReferences");
            DropPrimaryKey("dbo.StaticContentReferenceContentLibraries");
            DropPrimaryKey("dbo.StaticContentReferenceExtensions");
            RenameTable(name: "dbo.StaticContentReferenceFileReferences", newName: "FileReferenceStaticContentReferences");
            RenameTable(name: "dbo.StaticContentReferenceContentLibraries", newName: "ContentLibraryStaticContentReferences");
            RenameTable(name: "dbo.StaticContentReferenceExtensions", newName: "ExtensionStaticContentReferences");
            // Deleting an App cascades to its AppContents, and Deleted gets its own index
            // alongside App_ID.
            CreateTable(
                "dbo.AppContents",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Created = c.DateTime(nullable: false),
                        Modified = c.DateTime(nullable: false),
                        InfoModified = c.DateTime(nullable: false),
                        Name = c.String(nullable: false, maxLength: 255),
                        App_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Apps", t => t.App_ID, cascadeDelete: true)
                .Index(t => t.Deleted)
                .Index(t => t.App_ID);
            
            // Both foreign keys cascade, so removing either side also removes its link rows; the
            // composite key rules out duplicate pairs.
            CreateTable(
                "dbo.StaticContentReferenceAppContents",
                c => new
                    {
                        StaticContentReference_ID = c.Guid(nullable: false),
                        AppContent_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.StaticContentReference_ID, t.AppContent_ID })
                .ForeignKey("dbo.StaticContentReferences", t => t.StaticContentReference_ID, cascadeDelete: true)
                .ForeignKey("dbo.AppContents", t => t.AppContent_ID, cascadeDelete: true)
                .Index(t => t.StaticContentReference_ID)
                .Index(t => t.AppContent_ID);
            
            // The rebuilt keys list the other entity's ID first, the reverse of the order Down
            // restores.
            AddPrimaryKey("dbo.FileReferenceStaticContentReferences", new[] { "FileReference_ID", "StaticContentReference_ID" });
            AddPrimaryKey("dbo.ContentLibraryStaticContentReferences", new[] { "ContentLibrary_ID", "StaticContentReference_ID" });
            AddPrimaryKey("dbo.ExtensionStaticContentReferences", new[] { "Extension_ID", "StaticContentReference_ID" });

            // Passing Sql queues each post-migration statement as an operation of this migration,
            // so it runs after the tables above are created.
            migrator.RunPostMigration(sql => Sql(sql));
        }
        
        public override void Down()
        {
            // Foreign keys go first because the tables they reference are dropped below.
            DropForeignKey("dbo.StaticContentReferenceAppContents", "AppContent_ID", "dbo.AppContents");
            DropForeignKey("dbo.StaticContentReferenceAppContents", "StaticContentReference_ID", "dbo.StaticContentReferences");
            DropForeignKey("dbo.AppContents", "App_ID", "dbo.Apps");
            DropIndex("dbo.StaticContentReferenceAppContents", new[] { "AppContent_ID" });
            DropIndex("dbo.StaticContentReferenceAppContents", new[] { "StaticContentReference_ID" });
            DropIndex("dbo.AppContents", new[] { "App_ID" });
            DropIndex("dbo.AppContents", new[] { "Deleted" });
            DropPrimaryKey("dbo.ExtensionStaticContentReferences");
            DropPrimaryKey("dbo.ContentLibraryStaticContentReferences");
            DropPrimaryKey("dbo.FileReferenceStaticContentReferences");
            DropTable("dbo.StaticContentReferenceAppContents");
            DropTable("dbo.AppContents");
            // The original table names are restored before their keys are re-added with
            // StaticContentReference_ID first.
            RenameTable(name: "dbo.ExtensionStaticContentReferences", newName: "StaticContentReferenceExtensions");
            RenameTable(name: "dbo.ContentLibraryStaticContentReferences", newName: "StaticContentReferenceContentLibraries");
            RenameTable(name: "dbo.FileReferenceStaticContentReferences", newName: "StaticContentReferenceFileReferences");
            AddPrimaryKey("dbo.StaticContentReferenceExtensions", new[] { "StaticContentReference_ID", "Extension_ID" });
            AddPrimaryKey("dbo.StaticContentReferenceContentLibraries", new[] { "StaticContentReference_ID", "ContentLibrary_ID" });
            AddPrimaryKey("dbo.StaticContentReferenceFileReferences", new[] { "StaticContentReference_ID", "FileReference_ID" });
        }
    }
}
