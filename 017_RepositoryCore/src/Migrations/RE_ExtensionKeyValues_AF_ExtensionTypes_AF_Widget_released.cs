using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
    
namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class RE_ExtensionKeyValues_AF_ExtensionTypes_AF_Widget_released : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            DropIndex("dbo.ExtensionTypes", new[] { "TypeName" });
            RenameTable(name: "dbo.ExtensionTypes", newName: "WebExtensionTypes");
            DropForeignKey("dbo.ExtensionKeyValueWidgets", "ExtensionKeyValue_ID", "dbo.ExtensionKeyValues");
            DropForeignKey("dbo.ExtensionKeyValueWidgets", "Widget_ID", "dbo.Widgets");
            DropIndex("dbo.ExtensionKeyValues", new[] { "Deleted" });
            DropIndex("dbo.ExtensionKeyValueWidgets", new[] { "ExtensionKeyValue_ID" });
            DropIndex("dbo.ExtensionKeyValueWidgets", new[] { "Widget_ID" });
            AddColumn("dbo.Widgets", "Released", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Widgets", "MetaData", c => c.String());
            AddColumn("dbo.WebExtensionTypes", "Name", c => c.String(nullable: false));
            AlterColumn("dbo.Widgets", "ExternalId", c => c.String(nullable: false));
            CreateIndex("dbo.Widgets", "ExternalId");
            CreateIndex("dbo.WebExtensionTypes", "Name");
            DropColumn("dbo.WebExtensionTypes", "TypeName");
            DropTable("dbo.ExtensionKeyValues");
            DropTable("dbo.ExtensionKeyValueWidgets");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.ExtensionKeyValueWidgets",
                c => new
                    {
                        ExtensionKeyValue_ID = c.Guid(nullable: false),
                        Widget_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ExtensionKeyValue_ID, t.Widget_ID });
            
            CreateTable(
                "dbo.ExtensionKeyValues",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 0),
                        CreatedBySubject = c.DateTime(nullable: false, precision: 0),
                        CreatedByUser = c.DateTime(nullable: false, precision: 0),
                        Name = c.String(nullable: false),
                        Value = c.String(nullable: false),
                        Description = c.String(),
                        UseCount = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            AddColumn("dbo.WebExtensionTypes", "TypeName", c => c.String(nullable: false));
            DropIndex("dbo.WebExtensionTypes", new[] { "Name" });
            DropIndex("dbo.Widgets", new[] { "ExternalId" });
            AlterColumn("dbo.Widgets", "ExternalId", c => c.String());
            DropColumn("dbo.WebExtensionTypes", "Name");
            DropColumn("dbo.Widgets", "MetaData");
            DropColumn("dbo.Widgets", "Released");
            CreateIndex("dbo.ExtensionKeyValueWidgets", "Widget_ID");
            CreateIndex("dbo.ExtensionKeyValueWidgets", "ExtensionKeyValue_ID");
            CreateIndex("dbo.ExtensionKeyValues", "Deleted");
            CreateIndex("dbo.WebExtensionTypes", "TypeName");
            AddForeignKey("dbo.ExtensionKeyValueWidgets", "Widget_ID", "dbo.Widgets", "ID", cascadeDelete: true);
            AddForeignKey("dbo.ExtensionKeyValueWidgets", "ExtensionKeyValue_ID", "dbo.ExtensionKeyValues", "ID", cascadeDelete: true);
            RenameTable(name: "dbo.WebExtensionTypes", newName: "ExtensionTypes");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201604131759341_RE_ExtensionKeyValues_AF_ExtensionTypes_AF_Widget_released"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(RE_ExtensionKeyValues_AF_ExtensionTypes_AF_Widget_released));
    }
}
