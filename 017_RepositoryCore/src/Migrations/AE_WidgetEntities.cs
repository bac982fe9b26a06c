namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_WidgetEntities : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_WidgetEntities));
        
        string IMigrationMetadata.Id
        {
            get { return "201602231158142_AE_WidgetEntities"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.WebExtensionLibraries",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Created = c.DateTime(nullable: false),
                        Updated = c.DateTime(nullable: false),
                        NextSave = c.DateTime(nullable: false),
                        Name = c.String(nullable: false, unicode: false),
                        FileReference = c.String(nullable: false, maxLength: 200, unicode: false),
                        Description = c.String(unicode: false),
                        ImageLocation = c.String(unicode: false),
                        ManifestLocation = c.String(nullable: false, unicode: false),
                        Owner_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID, clustered: true)
                .ForeignKey("dbo.Users", t => t.Owner_ID)
                .Index(t => t.Deleted)
                .Index(t => t.Owner_ID);
            
            CreateTable(
                "dbo.Widgets",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Created = c.DateTime(nullable: false),
                        Updated = c.DateTime(nullable: false),
                        NextSave = c.DateTime(nullable: false),
                        Name = c.String(nullable: false, unicode: false),
                        Description = c.String(unicode: false),
                        ExtensionType_ID = c.Guid(nullable: false),
                        Library_ID = c.Guid(nullable: false),
                        Owner_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID, clustered: true)
                .ForeignKey("dbo.ExtensionTypes", t => t.ExtensionType_ID)
                .ForeignKey("dbo.WebExtensionLibraries", t => t.Library_ID)
                .ForeignKey("dbo.Users", t => t.Owner_ID)
                .Index(t => t.Deleted)
                .Index(t => t.ExtensionType_ID)
                .Index(t => t.Library_ID)
                .Index(t => t.Owner_ID);
            
            CreateTable(
                "dbo.ExtensionTypes",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Created = c.DateTime(nullable: false),
                        Updated = c.DateTime(nullable: false),
                        NextSave = c.DateTime(nullable: false),
                        Type = c.String(nullable: false, unicode: false),
                        Description = c.String(unicode: false),
                        Icon = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.ID, clustered: true)
                .Index(t => t.Deleted)
                .Index(t => t.Type);
            
            CreateTable(
                "dbo.ExtensionKeyValues",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Created = c.DateTime(nullable: false),
                        Updated = c.DateTime(nullable: false),
                        NextSave = c.DateTime(nullable: false),
                        Key = c.String(nullable: false, unicode: false),
                        Value = c.String(nullable: false, unicode: false),
                        Description = c.String(unicode: false),
                        ExtensionPropertyType_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID, clustered: true)
                .Index(t => t.Deleted);
            
            CreateTable(
                "dbo.WebExtensionLibraryTags",
                c => new
                    {
                        WebExtensionLibrary_ID = c.Guid(nullable: false),
                        Tag_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.WebExtensionLibrary_ID, t.Tag_ID })
                .ForeignKey("dbo.WebExtensionLibraries", t => t.WebExtensionLibrary_ID, cascadeDelete: true)
                .ForeignKey("dbo.Tags", t => t.Tag_ID, cascadeDelete: true)
                .Index(t => t.WebExtensionLibrary_ID)
                .Index(t => t.Tag_ID);
            
            CreateTable(
                "dbo.ExtensionKeyValueWidgets",
                c => new
                    {
                        ExtensionKeyValue_ID = c.Guid(nullable: false),
                        Widget_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ExtensionKeyValue_ID, t.Widget_ID })
                .ForeignKey("dbo.ExtensionKeyValues", t => t.ExtensionKeyValue_ID, cascadeDelete: true)
                .ForeignKey("dbo.Widgets", t => t.Widget_ID, cascadeDelete: true)
                .Index(t => t.ExtensionKeyValue_ID)
                .Index(t => t.Widget_ID);
            
            CreateTable(
                "dbo.WidgetTags",
                c => new
                    {
                        Widget_ID = c.Guid(nullable: false),
                        Tag_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.Widget_ID, t.Tag_ID })
                .ForeignKey("dbo.Widgets", t => t.Widget_ID, cascadeDelete: true)
                .ForeignKey("dbo.Tags", t => t.Tag_ID, cascadeDelete: true)
                .Index(t => t.Widget_ID)
                .Index(t => t.Tag_ID);
            
            AddColumn("dbo.CustomPropertyValues", "WebExtensionLibrary_ID", c => c.Guid());
            AddColumn("dbo.CustomPropertyValues", "Widget_ID", c => c.Guid());
            CreateIndex("dbo.CustomPropertyValues", "WebExtensionLibrary_ID");
            CreateIndex("dbo.CustomPropertyValues", "Widget_ID");
            AddForeignKey("dbo.CustomPropertyValues", "WebExtensionLibrary_ID", "dbo.WebExtensionLibraries", "ID");
            AddForeignKey("dbo.CustomPropertyValues", "Widget_ID", "dbo.Widgets", "ID");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.WidgetTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.WidgetTags", "Widget_ID", "dbo.Widgets");
            DropForeignKey("dbo.Widgets", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.ExtensionKeyValueWidgets", "Widget_ID", "dbo.Widgets");
            DropForeignKey("dbo.ExtensionKeyValueWidgets", "ExtensionKeyValue_ID", "dbo.ExtensionKeyValues");
            DropForeignKey("dbo.Widgets", "Library_ID", "dbo.WebExtensionLibraries");
            DropForeignKey("dbo.Widgets", "ExtensionType_ID", "dbo.ExtensionTypes");
            DropForeignKey("dbo.CustomPropertyValues", "Widget_ID", "dbo.Widgets");
            DropForeignKey("dbo.WebExtensionLibraryTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.WebExtensionLibraryTags", "WebExtensionLibrary_ID", "dbo.WebExtensionLibraries");
            DropForeignKey("dbo.WebExtensionLibraries", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.CustomPropertyValues", "WebExtensionLibrary_ID", "dbo.WebExtensionLibraries");
            DropIndex("dbo.WidgetTags", new[] { "Tag_ID" });
            DropIndex("dbo.WidgetTags", new[] { "Widget_ID" });
            DropIndex("dbo.ExtensionKeyValueWidgets", new[] { "Widget_ID" });
            DropIndex("dbo.ExtensionKeyValueWidgets", new[] { "ExtensionKeyValue_ID" });
            DropIndex("dbo.WebExtensionLibraryTags", new[] { "Tag_ID" });
            DropIndex("dbo.WebExtensionLibraryTags", new[] { "WebExtensionLibrary_ID" });
            DropIndex("dbo.ExtensionKeyValues", new[] { "Deleted" });
            DropIndex("dbo.ExtensionTypes", new[] { "Type" });
            DropIndex("dbo.ExtensionTypes", new[] { "Deleted" });
            DropIndex("dbo.Widgets", new[] { "Owner_ID" });
            DropIndex("dbo.Widgets", new[] { "Library_ID" });
            DropIndex("dbo.Widgets", new[] { "ExtensionType_ID" });
            DropIndex("dbo.Widgets", new[] { "Deleted" });
            DropIndex("dbo.WebExtensionLibraries", new[] { "Owner_ID" });
            DropIndex("dbo.WebExtensionLibraries", new[] { "Deleted" });
            DropIndex("dbo.CustomPropertyValues", new[] { "Widget_ID" });
            DropIndex("dbo.CustomPropertyValues", new[] { "WebExtensionLibrary_ID" });
            DropColumn("dbo.CustomPropertyValues", "Widget_ID");
            DropColumn("dbo.CustomPropertyValues", "WebExtensionLibrary_ID");
            DropTable("dbo.WidgetTags");
            DropTable("dbo.ExtensionKeyValueWidgets");
            DropTable("dbo.WebExtensionLibraryTags");
            DropTable("dbo.ExtensionKeyValues");
            DropTable("dbo.ExtensionTypes");
            DropTable("dbo.Widgets");
            DropTable("dbo.WebExtensionLibraries");
        }
    }
}
