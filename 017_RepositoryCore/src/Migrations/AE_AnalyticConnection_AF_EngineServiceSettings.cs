/*
 * Defines an Entity Framework 6 code-first migration: Up renames six join tables and re-keys them,
 * adds an AnalyticConnections table linked from CustomPropertyValues, and adds a SseLogVerbosity
 * column to EngineServiceSettings. Down undoes every step in reverse order, so the schema returns
 * to its earlier shape. The class is partial, and its other half supplies the migration metadata.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AE_AnalyticConnection_AF_EngineServiceSettings : DbMigration
    {
        /// <summary>
        /// Each join table's primary key is dropped under its old name before the rename and added
        /// again after it, so every composite key is rebuilt on the renamed table.
        /// </summary>
        public override void Up()
        {
            DropPrimaryKey("dbo.StaticContentReferenceAppContents");
            DropPrimaryKey("dbo.ContentLibraryStaticContentReferences");
            DropPrimaryKey("dbo.FileReferenceStaticContentReferences");
            DropPrimaryKey("dbo.TagContentLibraries");
            DropPrimaryKey("dbo.TagDataConnections");
            DropPrimaryKey("dbo.AppObjectTags");
            RenameTable(name: "dbo.StaticContentReferenceAppContents", newName: "AppContentStaticContentReferences");
            RenameTable(name: "dbo.ContentLibraryStaticContentReferences", newName: "StaticContentReferenceContentLibraries");
            RenameTable(name: "dbo.FileReferenceStaticContentReferences", newName: "StaticContentReferenceFileReferences");
            RenameTable(name: "dbo.TagContentLibraries", newName: "ContentLibraryTags");
            RenameTable(name: "dbo.TagDataConnections", newName: "DataConnectionTags");
            RenameTable(name: "dbo.AppObjectTags", newName: "TagAppObjects");
            // Every column is non-nullable, and ID is the primary key. Name is capped at 255
            // characters, which keeps it short enough to index alongside Deleted.
            CreateTable(
                "dbo.AnalyticConnections",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        PublishTime = c.DateTime(nullable: false, precision: 6),
                        Name = c.String(nullable: false, maxLength: 255),
                        Description = c.String(nullable: false),
                        ConnectionString = c.String(nullable: false),
                        TimeoutSeconds = c.Int(nullable: false),
                        Type = c.String(nullable: false),
                        PoolSize = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .Index(t => t.Deleted)
                .Index(t => t.Name);
            
            // The column is nullable, so existing property values stay valid with no analytic
            // connection linked.
            AddColumn("dbo.CustomPropertyValues", "AnalyticConnection_ID", c => c.Guid());
            // A non-nullable column added to a table that already holds rows needs a default. Here
            // every existing row gets 4.
            AddColumn("dbo.EngineServiceSettings", "SseLogVerbosity", c => c.Int(nullable: false, defaultValue: 4));
            // The new composite keys lead with the column named first in the new table name. For
            // example, AppContentStaticContentReferences starts with AppContent_ID.
            AddPrimaryKey("dbo.AppContentStaticContentReferences", new[] { "AppContent_ID", "StaticContentReference_ID" });
            AddPrimaryKey("dbo.StaticContentReferenceContentLibraries", new[] { "StaticContentReference_ID", "ContentLibrary_ID" });
            AddPrimaryKey("dbo.StaticContentReferenceFileReferences", new[] { "StaticContentReference_ID", "FileReference_ID" });
            AddPrimaryKey("dbo.ContentLibraryTags", new[] { "ContentLibrary_ID", "Tag_ID" });
            AddPrimaryKey("dbo.DataConnectionTags", new[] { "DataConnection_ID", "Tag_ID" });
            AddPrimaryKey("dbo.TagAppObjects", new[] { "Tag_ID", "AppObject_ID" });
            // The foreign key points at AnalyticConnections.ID. That column only exists because
            // the table is created earlier in Up.
            CreateIndex("dbo.CustomPropertyValues", "AnalyticConnection_ID");
            AddForeignKey("dbo.CustomPropertyValues", "AnalyticConnection_ID", "dbo.AnalyticConnections", "ID");
        }
        
        /// <summary>
        /// The steps run in the reverse order of Up. Dependents go before what they depend on: the
        /// foreign key before the referenced table, and the keys before the renames.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.CustomPropertyValues", "AnalyticConnection_ID", "dbo.AnalyticConnections");
            DropIndex("dbo.CustomPropertyValues", new[] { "AnalyticConnection_ID" });
            // These indexes were created with the table, and they are dropped explicitly before
            // the table itself is dropped.
            DropIndex("dbo.AnalyticConnections", new[] { "Name" });
            DropIndex("dbo.AnalyticConnections", new[] { "Deleted" });
            DropPrimaryKey("dbo.TagAppObjects");
            DropPrimaryKey("dbo.DataConnectionTags");
            DropPrimaryKey("dbo.ContentLibraryTags");
            DropPrimaryKey("dbo.StaticContentReferenceFileReferences");
            DropPrimaryKey("dbo.StaticContentReferenceContentLibraries");
            DropPrimaryKey("dbo.AppContentStaticContentReferences");
            DropColumn("dbo.EngineServiceSettings", "SseLogVerbosity");
            DropColumn("dbo.CustomPropertyValues", "AnalyticConnection_ID");
            DropTable("dbo.AnalyticConnections");
            // Each table gets its old name back before its key is re-added. This mirrors how Up
            // handled the keys around the renames.
            RenameTable(name: "dbo.TagAppObjects", newName: "AppObjectTags");
            RenameTable(name: "dbo.DataConnectionTags", newName: "TagDataConnections");
            RenameTable(name: "dbo.ContentLibraryTags", newName: "TagContentLibraries");
            RenameTable(name: "dbo.StaticContentReferenceFileReferences", newName: "FileReferenceStaticContentReferences");
            RenameTable(name: "dbo.StaticContentReferenceContentLibraries", newName: "ContentLibraryStaticContentReferences");
            RenameTable(name: "dbo.AppContentStaticContentReferences", newName: "StaticContentReferenceAppContents");
            // The keys go back to the old column order, which led with the first part of the old
            // table name. For example, AppObjectTags uses AppObject_ID then Tag_ID.
            AddPrimaryKey("dbo.AppObjectTags", new[] { "AppObject_ID", "Tag_ID" });
            AddPrimaryKey("dbo.TagDataConnections", new[] { "Tag_ID", "DataConnection_ID" });
            AddPrimaryKey("dbo.TagContentLibraries", new[] { "Tag_ID", "ContentLibrary_ID" });
            AddPrimaryKey("dbo.FileReferenceStaticContentReferences", new[] { "FileReference_ID", "StaticContentReference_ID" });
            AddPrimaryKey("dbo.ContentLibraryStaticContentReferences", new[] { "ContentLibrary_ID", "StaticContentReference_ID" });
            AddPrimaryKey("dbo.StaticContentReferenceAppContents", new[] { "StaticContentReference_ID", "AppContent_ID" });
        }
    }
}
