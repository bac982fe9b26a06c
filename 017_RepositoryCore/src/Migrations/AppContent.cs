namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AppContent : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            this.DropForeignKey("dbo.StaticContentReferenceAppContents", "AppContent_ID", "dbo.AppContents");
            this.DropForeignKey("dbo.StaticContentReferenceAppContents", "StaticContentReference_ID", "dbo.StaticContentReferences");
            this.DropForeignKey("dbo.AppContents", "App_ID", "dbo.Apps");
            this.DropIndex("dbo.StaticContentReferenceAppContents", new[] { "AppContent_ID" });
            this.DropIndex("dbo.StaticContentReferenceAppContents", new[] { "StaticContentReference_ID" });
            this.DropIndex("dbo.AppContents", new[] { "App_ID" });
            this.DropIndex("dbo.AppContents", new[] { "Deleted" });
            this.DropTable("dbo.StaticContentReferenceAppContents");
            this.DropTable("dbo.AppContents");
            CreateTable(
                "dbo.AppContents",
                c => new
                    {
                        ID = c.Guid(nullable: false, identity: true),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        CreatedByUser = c.String(nullable: false, maxLength: 255),
                        ModifiedByUser = c.String(nullable: false, maxLength: 255),
                        App_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Apps", t => t.App_ID, cascadeDelete: true)
                .Index(t => t.Deleted)
                .Index(t => t.App_ID);
            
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
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201510211055523_AppContent"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(AppContent));
    }
}
