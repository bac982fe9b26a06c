/*
 * Replaces ExtensionTypes.Type with TypeName and ExtensionKeyValues.Type with KeyValueType, adding
 * new columns and dropping old ones without copying data, and moves the ExtensionTypes index; Down
 * reverses this.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CF_Fixed_widget_qros : DbMigration
    {
        public override void Up()
        {
            // Type's index goes first, since its column is dropped below.
            DropIndex("dbo.ExtensionTypes", new[] { "Type" });
            AddColumn("dbo.ExtensionTypes", "TypeName", c => c.String(nullable: false));
            AddColumn("dbo.ExtensionKeyValues", "KeyValueType", c => c.Int(nullable: false));
            CreateIndex("dbo.ExtensionTypes", "TypeName");
            DropColumn("dbo.ExtensionTypes", "Type");
            DropColumn("dbo.ExtensionKeyValues", "Type");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ExtensionKeyValues", "Type", c => c.Int(nullable: false));
            AddColumn("dbo.ExtensionTypes", "Type", c => c.String(nullable: false));
            // The TypeName index goes before its column; the Type index returns once Type exists.
            DropIndex("dbo.ExtensionTypes", new[] { "TypeName" });
            DropColumn("dbo.ExtensionKeyValues", "KeyValueType");
            DropColumn("dbo.ExtensionTypes", "TypeName");
            CreateIndex("dbo.ExtensionTypes", "Type");
        }
    }
}
