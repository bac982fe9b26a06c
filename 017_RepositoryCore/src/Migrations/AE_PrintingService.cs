/*
 * Adds printing services, their settings, templates, template settings and tag links, and connects
 * custom property values to printing services. Up creates the tables in dependency order, so each
 * foreign key points at a table that already exists. Down undoes this in reverse: foreign keys
 * first, then indexes, then the added column, then the tables. Removing the constraints first lets
 * each table drop succeed, because nothing references the table any more by then. The migration Id
 * and target model come from the designer half of this partial class.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AE_PrintingService : DbMigration
    {
        public override void Up()
        {
            // ServerNodeConfiguration_ID is a nullable Guid, so a printing service can be stored
            // without a server node configuration. Deleted gets its own index so that queries
            // filtering on that flag can use it.
            CreateTable(
                "dbo.PrintingServices",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        Created = c.DateTime(nullable: false),
                        RowVersion = c.DateTime(nullable: false),
			Name = c.String(nullable: false),
			ServerNodeConfiguration_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.ServerNodeConfigurations", t => t.ServerNodeConfiguration_ID)
                .Index(t => t.Deleted)
                .Index(t => t.ServerNodeConfiguration_ID);
            
            // ID is both the primary key and the foreign key to PrintingServices. Each settings
            // row therefore shares its key with exactly one printing service, a service has at
            // most one settings row, and that row cannot be inserted before its service exists.
            CreateTable(
                "dbo.PrintingServiceSettings",
                c => new
                    {
                        ID = c.Guid(nullable: false),
			Deleted = c.Boolean(nullable: false),
			ModifiedDate = c.DateTime(nullable: false),
			Created = c.DateTime(nullable: false),
			RowVersion = c.DateTime(nullable: false),
			RawValue = c.String(nullable: false),
			DataType = c.Int(nullable: false)
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.PrintingServices", t => t.ID)
                .Index(t => t.ID)
                .Index(t => t.Deleted);			

	    // This table has no foreign keys of its own. It must be created before
	    // PrintingServiceSettingsTemplates, which references it.
	    CreateTable(
            "dbo.PrintingServiceTemplates",
            c => new
                {
                    ID = c.Guid(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    ModifiedDate = c.DateTime(nullable: false),
                    Created = c.DateTime(nullable: false),
                    RowVersion = c.DateTime(nullable: false),
		    Name = c.String(nullable: false),
                })
            .PrimaryKey(t => t.ID)
            .Index(t => t.Deleted);

		// Uses the same shared-key pattern as PrintingServiceSettings, but against
		// PrintingServiceTemplates. This gives at most one settings-template row per template,
		// keyed by the template's ID.
		CreateTable(
			"dbo.PrintingServiceSettingsTemplates",
			c => new
			{
				ID = c.Guid(nullable: false),
				Deleted = c.Boolean(nullable: false),
				ModifiedDate = c.DateTime(nullable: false),
				Created = c.DateTime(nullable: false),
				RowVersion = c.DateTime(nullable: false),
				RawValue = c.String(nullable: false),
				DataType = c.Int(nullable: false),
			})
			.PrimaryKey(t => t.ID)
			.ForeignKey("dbo.PrintingServiceTemplates", t => t.ID)
			.Index(t => t.ID)
			.Index(t => t.Deleted);

	    // Join table with a composite key, so a given service and tag pair can be stored only
	    // once. The true argument enables cascade delete, so deleting a printing service or a tag
	    // also removes its link rows.
	    CreateTable(
            "dbo.PrintingServiceTags",
            c => new
                {
                    PrintingService_ID = c.Guid(nullable: false),
                    Tag_ID = c.Guid(nullable: false),
                }
            ).PrimaryKey(t => new { t.PrintingService_ID, t.Tag_ID })
            .ForeignKey("dbo.PrintingServices", t => t.PrintingService_ID, true)
            .ForeignKey("dbo.Tags", t => t.Tag_ID, true)
            .Index(t => t.PrintingService_ID)
            .Index(t => t.Tag_ID);

		// The new column is a nullable Guid. Existing custom property rows get null and stay valid
		// when the foreign key below is added.
		AddColumn("dbo.CustomPropertyValues", "PrintingService_ID", c => c.Guid());
		CreateIndex("dbo.CustomPropertyValues", "PrintingService_ID");
		AddForeignKey("dbo.CustomPropertyValues", "PrintingService_ID", "dbo.PrintingServices", "ID");
            
	}
        
        public override void Down()
        {
            // Foreign keys are dropped first because a table cannot be dropped while a constraint
            // still references it.
            DropForeignKey("dbo.PrintingServiceSettingsTemplates", "ID", "dbo.PrintingServiceTemplates");
            DropForeignKey("dbo.PrintingServiceTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.PrintingServiceTags", "PrintingService_ID", "dbo.PrintingServices");
            DropForeignKey("dbo.PrintingServiceSettings", "ID", "dbo.PrintingServices");
            DropForeignKey("dbo.PrintingServices", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropForeignKey("dbo.CustomPropertyValues", "PrintingService_ID", "dbo.PrintingServices");
            // Indexes are removed before the column and tables they cover.
            DropIndex("dbo.PrintingServiceTags", new[] { "Tag_ID" });
            DropIndex("dbo.PrintingServiceTags", new[] { "PrintingService_ID" });
            DropIndex("dbo.PrintingServiceSettingsTemplates", new[] { "Deleted" });
            DropIndex("dbo.PrintingServiceSettingsTemplates", new[] { "ID" });
            DropIndex("dbo.PrintingServiceTemplates", new[] { "Deleted" });
            DropIndex("dbo.PrintingServiceSettings", new[] { "Deleted" });
            DropIndex("dbo.PrintingServiceSettings", new[] { "ID" });
            DropIndex("dbo.PrintingServices", new[] { "ServerNodeConfiguration_ID" });
            DropIndex("dbo.PrintingServices", new[] { "Deleted" });
            DropIndex("dbo.CustomPropertyValues", new[] { "PrintingService_ID" });
            DropColumn("dbo.CustomPropertyValues", "PrintingService_ID");
            // Dependent tables are dropped before the tables they referenced, so PrintingServices
            // goes last.
            DropTable("dbo.PrintingServiceTags");
            DropTable("dbo.PrintingServiceSettingsTemplates");
            DropTable("dbo.PrintingServiceTemplates");
            DropTable("dbo.PrintingServiceSettings");
            DropTable("dbo.PrintingServices");
        }
    }
}
