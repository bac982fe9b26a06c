namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_SharedContent : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
			CreateTable(
                "dbo.SharedContents",
                c => new
                {
                    ID = c.Guid(false),
                    Deleted = c.Boolean(nullable: false),
                    Created = c.DateTime(nullable: false),
                    Updated = c.DateTime(nullable: false),
                    ViewUpdatedAt = c.DateTime(nullable: false),

                    Title = c.String(nullable: false),
                    Description = c.String(nullable: false, maxLength: 200),
                    Type = c.String(nullable: false, maxLength: 100),
                    StaticContentUrl = c.String(maxLength: 512),
                    StaticContentImageUrl = c.String(),
                    Owner_ID = c.Guid(),
                })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Users", t => t.Owner_ID)
                .Index(t => t.Deleted)
                .Index(t => t.Owner_ID);


			CreateTable(
                "dbo.SharedContentMetaDatas",
                c => new
                {
                    ID = c.Guid(false),
                    Deleted = c.Boolean(nullable: false),
                    Created = c.DateTime(nullable: false),
                    Updated = c.DateTime(nullable: false),
                    ViewUpdatedAt = c.DateTime(nullable: false),
                    
                    Title = c.String(nullable: false),
                    Key = c.String(nullable: false, maxLength: 100),
                    Value = c.String(maxLength: 2048),
                    SharedContent_ID = c.Guid(),
                })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.SharedContents", t => t.SharedContent_ID)
                .Index(t => t.Deleted)
                .Index(t => t.SharedContent_ID);

            CreateTable(
                "dbo.SharedContentStaticContentReferences",
                c => new
                    {
                        SharedContent_ID = c.Guid(nullable: false),
                        StaticContentReference_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.SharedContent_ID, t.StaticContentReference_ID })
                .ForeignKey("dbo.SharedContents", t => t.SharedContent_ID, cascadeDelete: true)
                .ForeignKey("dbo.StaticContentReferences", t => t.StaticContentReference_ID, cascadeDelete: true)
                .Index(t => t.SharedContent_ID)
                .Index(t => t.StaticContentReference_ID);
            
            CreateTable(
                "dbo.SharedContentTags",
                c => new
                    {
                        SharedContent_ID = c.Guid(nullable: false),
                        Tag_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.SharedContent_ID, t.Tag_ID })
                .ForeignKey("dbo.SharedContents", t => t.SharedContent_ID, cascadeDelete: true)
                .ForeignKey("dbo.Tags", t => t.Tag_ID, cascadeDelete: true)
                .Index(t => t.SharedContent_ID)
                .Index(t => t.Tag_ID);


            AddColumn("dbo.CustomPropertyValues", "SharedContent_ID", c => c.Guid());
			CreateIndex("dbo.CustomPropertyValues", "SharedContent_ID");
			AddForeignKey("dbo.CustomPropertyValues", "SharedContent_ID", "dbo.SharedContents", "ID");
		}
        
        public override void Down()
        {
			DropForeignKey("dbo.SharedContentTags", "Tag_ID", "dbo.Tags");
            DropForeignKey("dbo.SharedContentTags", "SharedContent_ID", "dbo.SharedContents");
            DropForeignKey("dbo.SharedContentStaticContentReferences", "StaticContentReference_ID", "dbo.StaticContentReferences");
            DropForeignKey("dbo.SharedContentStaticContentReferences", "SharedContent_ID", "dbo.SharedContents");
            DropForeignKey("dbo.SharedContents", "Owner_ID", "dbo.Users");
			DropForeignKey("dbo.SharedContentMetaDatas", "SharedContent_ID", "dbo.SharedContents");
			DropForeignKey("dbo.CustomPropertyValues", "SharedContent_ID", "dbo.SharedContents");

            
			DropIndex("dbo.SharedContentTags", new[] { "Tag_ID" });
			DropIndex("dbo.SharedContentTags", new[] { "SharedContent_ID" });
            DropIndex("dbo.SharedContentStaticContentReferences", new[] { "StaticContentReference_ID" });
            DropIndex("dbo.SharedContentStaticContentReferences", new[] { "SharedContent_ID" });
			DropIndex("dbo.SharedContentMetaDatas", new[] { "SharedContent_ID" });
			DropIndex("dbo.SharedContentMetaDatas", new[] { "Deleted" });
            DropIndex("dbo.SharedContents", new[] { "Owner_ID" });
            DropIndex("dbo.SharedContents", new[] { "Deleted" });
			DropIndex("dbo.CustomPropertyValues", new[] { "SharedContent_ID" });

			DropColumn("dbo.CustomPropertyValues", "SharedContent_ID");

            DropTable("dbo.SharedContentTags");
            DropTable("dbo.SharedContentStaticContentReferences");
			DropTable("dbo.SharedContentMetaDatas");
            DropTable("dbo.SharedContents");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201604210918093_AE_SharedContent"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_SharedContent));
    }
}
