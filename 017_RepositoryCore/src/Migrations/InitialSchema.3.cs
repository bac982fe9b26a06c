namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "q.Application",
                c => new
                    {
                        AppId = c.Guid(nullable: false),
                        SingleApp_GarvovexID = c.String(maxLength: 1024),
                        View_0 = c.Boolean(nullable: false),
                        ValidData = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        Thumbnail_0_Name = c.String(),
                        Thumbnail_0 = c.Guid(),
                        Thumbnail_0_owner = c.Guid(),
                        LoadScript_Script_0 = c.Guid(),
                        LoadScript_Script_0_owner = c.Guid(),
                        BackupScript_Script_0 = c.Guid(),
                        BackupScript_Script_0_owner = c.Guid(),
                        UsedThemes_0 = c.Guid(),
                        UsedThemes_0_owner = c.Guid(),
                        AppFolder_0 = c.Guid(),
                        AppFolder_0_owner = c.Guid(),
                        Properties_0 = c.Guid(),
                        Properties_0_owner = c.Guid(),
                        PublishApp_0 = c.Guid(),
                        PublishApp_0_owner = c.Guid(),
                    })
                .PrimaryKey(t => t.AppId);
            
            CreateTable(
                "q.Content",
                c => new
                    {
                        ContentId = c.Guid(nullable: false),
                        Key = c.String(nullable: false, maxLength: 256),
                        Title_0_Name = c.String(maxLength: 500),
                        Thumbnail_0_Name = c.String(maxLength: 500),
                        DefaultContentType_0_Name = c.String(),
                        OwnerId_0_Name = c.String(maxLength: 500),
                        TenantId_0_Name = c.String(),
                        View_0 = c.Boolean(nullable: false),
                        ValidData = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        Title_0_owner = c.String(),
                        Title_0 = c.Guid(),
                    })
                .PrimaryKey(t => t.ContentId);
            
            CreateTable(
                "q.RootFolder",
                c => new
                    {
                        RootFolderId = c.Guid(nullable: false),
                        Name_0_Name = c.String(maxLength: 255),
                        View_0 = c.Boolean(nullable: false),
                        ValidData = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        OwnerId_0_Name = c.String(),
                    })
                .PrimaryKey(t => t.RootFolderId);
            
            CreateTable(
                "q.SharedContent",
                c => new
                    {
                        SharedContentId = c.Guid(nullable: false),
                        Key = c.String(maxLength: 500),
                        View_0 = c.Boolean(nullable: false),
                        ValidData = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        Info_0_Name = c.String(),
                        Info_0 = c.Guid(),
                    })
                .PrimaryKey(t => t.SharedContentId);
            
            CreateTable(
                "q.User",
                c => new
                    {
                        UserId = c.Guid(nullable: false),
                        Name_0 = c.String(maxLength: 255),
                        Info_0_Name = c.String(),
                        View_0 = c.Boolean(nullable: false),
                        Type_0 = c.Int(nullable: false),
                        Settings_0 = c.Boolean(nullable: false),
                        Filters_0 = c.Boolean(nullable: false),
                        Filter_0 = c.Boolean(nullable: false),
                        Settings_0_Name = c.String(maxLength: 255),
                        Filters_0_Name = c.String(maxLength: 255),
                        Filter_0_owner = c.Boolean(nullable: false),
                        ValidData = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        TenantId_0_Name = c.String(),
                    })
                .PrimaryKey(t => t.UserId);

        }
    }
}
