namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class RE_AppAvailability : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RE_AppAvailability));
        
        string IMigrationMetadata.Id
        {
            get { return "201906131211396_RE_AppAvailability"; }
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
            DropPrimaryKey("dbo.StaticContentReferenceFileReferences");
            DropPrimaryKey("dbo.TagAppObjects");
            DropPrimaryKey("dbo.ContentLibraryTags");
            DropPrimaryKey("dbo.StaticContentReferenceContentLibraries");
            DropPrimaryKey("dbo.AppContentStaticContentReferences");
            RenameTable(name: "dbo.StaticContentReferenceFileReferences", newName: "FileReferenceStaticContentReferences");
            RenameTable(name: "dbo.TagAppObjects", newName: "AppObjectTags");
            RenameTable(name: "dbo.ContentLibraryTags", newName: "TagContentLibraries");
            RenameTable(name: "dbo.StaticContentReferenceContentLibraries", newName: "ContentLibraryStaticContentReferences");
            RenameTable(name: "dbo.AppContentStaticContentReferences", newName: "StaticContentReferenceAppContents");
            DropForeignKey("dbo.AppAvailabilities", "App_ID", "dbo.Apps");
            DropForeignKey("dbo.AppAvailabilities", "AppDataSegment_ID", "dbo.AppDataSegments");
            DropForeignKey("dbo.AppAvailabilities", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropIndex("dbo.AppAvailabilities", new[] { "App_ID" });
            DropIndex("dbo.AppAvailabilities", new[] { "AppDataSegment_ID" });
            DropIndex("dbo.AppAvailabilities", new[] { "ServerNodeConfiguration_ID" });
            AddPrimaryKey("dbo.FileReferenceStaticContentReferences", new[] { "FileReference_ID", "StaticContentReference_ID" });
            AddPrimaryKey("dbo.AppObjectTags", new[] { "AppObject_ID", "Tag_ID" });
            AddPrimaryKey("dbo.TagContentLibraries", new[] { "Tag_ID", "ContentLibrary_ID" });
            AddPrimaryKey("dbo.ContentLibraryStaticContentReferences", new[] { "ContentLibrary_ID", "StaticContentReference_ID" });
            AddPrimaryKey("dbo.StaticContentReferenceAppContents", new[] { "StaticContentReference_ID", "AppContent_ID" });
            DropTable("dbo.AppAvailabilities");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.AppAvailabilities",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        SwitchDate = c.String(nullable: false),
                        Note = c.String(nullable: false),
                        App_ID = c.Guid(),
                        ServerNodeConfiguration_ID = c.Guid(),
                        AppDataSegment_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            DropPrimaryKey("dbo.StaticContentReferenceAppContents");
            DropPrimaryKey("dbo.ContentLibraryStaticContentReferences");
            DropPrimaryKey("dbo.TagContentLibraries");
            DropPrimaryKey("dbo.AppObjectTags");
            DropPrimaryKey("dbo.FileReferenceStaticContentReferences");
            CreateIndex("dbo.AppAvailabilities", "ServerNodeConfiguration_ID");
            CreateIndex("dbo.AppAvailabilities", "AppDataSegment_ID");
            CreateIndex("dbo.AppAvailabilities", "App_ID");
            AddForeignKey("dbo.AppAvailabilities", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations", "ID");
            AddForeignKey("dbo.AppAvailabilities", "AppDataSegment_ID", "dbo.AppDataSegments", "ID");
            AddForeignKey("dbo.AppAvailabilities", "App_ID", "dbo.Apps", "ID");
            RenameTable(name: "dbo.StaticContentReferenceAppContents", newName: "AppContentStaticContentReferences");
            RenameTable(name: "dbo.ContentLibraryStaticContentReferences", newName: "StaticContentReferenceContentLibraries");
            RenameTable(name: "dbo.TagContentLibraries", newName: "ContentLibraryTags");
            RenameTable(name: "dbo.AppObjectTags", newName: "TagAppObjects");
            RenameTable(name: "dbo.FileReferenceStaticContentReferences", newName: "StaticContentReferenceFileReferences");
            AddPrimaryKey("dbo.AppContentStaticContentReferences", new[] { "AppContent_ID", "StaticContentReference_ID" });
            AddPrimaryKey("dbo.StaticContentReferenceContentLibraries", new[] { "StaticContentReference_ID", "ContentLibrary_ID" });
            AddPrimaryKey("dbo.ContentLibraryTags", new[] { "ContentLibrary_ID", "Tag_ID" });
            AddPrimaryKey("dbo.TagAppObjects", new[] { "Tag_ID", "AppObject_ID" });
            AddPrimaryKey("dbo.StaticContentReferenceFileReferences", new[] { "StaticContentReference_ID", "FileReference_ID" });
        }
    }
}
