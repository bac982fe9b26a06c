namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Linq;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_FileExtension_FileExtensionWhiteList : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AE_FileExtension_FileExtensionWhiteList));
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201705050915514_AE_FileExtension_FileExtensionWhiteList"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return ((string)(Resources.GetObject("Target"))); }
        }

        public AE_FileExtension_FileExtensionWhiteList()
        {
            
        }
        
        public override void Up()
        {
            var dataMigrator = global::Repository.Core.Migrations.Data.DbDataMigratorFactory.Create<AE_FileExtension_FileExtensionWhiteList>(global::Repository.Core.Migrations.Data.StandardColumnVersion.v20140826_InitialSchema);
            dataMigrator.Migrate(
                "MimeTypes",
                "FileExtensions",
                new global::Repository.Core.Migrations.Data.ReferenceMigration("MimeType_ID", global::Repository.Core.Migrations.Data.ReferringTable.Destination),
                new global::Repository.Core.Migrations.Data.ExpandingDataMigration<string>(
                    "Extensions",
                    "Name",
                    v => v.Split(',').Select(x => x.Trim())
                    ));
            dataMigrator.RunPreMigration();
            
            CreateTable(
                "dbo.FileExtensionWhiteLists",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Created = c.DateTime(nullable: false, precision: 6),
                        Modified = c.DateTime(nullable: false, precision: 6),
                        Access = c.DateTime(nullable: false, precision: 6),
                        Name = c.String(nullable: false),
                        VersionIndex = c.Int(nullable: false),
                        IsContentWhiteList = c.Boolean(nullable: false),
                        IsAppWhiteList = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .Index(t => t.Deleted);
            
            CreateTable(
                "dbo.FileExtensions",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        Created = c.DateTime(nullable: false, precision: 6),
                        Modified = c.DateTime(nullable: false, precision: 6),
                        Access = c.DateTime(nullable: false, precision: 6),
                        Name = c.String(nullable: false),
                        ModifiedByUserName = c.String(nullable: false),
                        MimeType_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.MimeTypes", t => t.MimeType_ID)
                .Index(t => t.Deleted)
                .Index(t => t.MimeType_ID);
            
            CreateTable(
                "dbo.FileExtensionFileExtensionWhiteLists",
                c => new
                    {
                        FileExtension_ID = c.Guid(nullable: false),
                        FileExtensionWhiteList_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.FileExtension_ID, t.FileExtensionWhiteList_ID })
                .ForeignKey("dbo.FileExtensions", t => t.FileExtension_ID, cascadeDelete: true)
                .ForeignKey("dbo.FileExtensionWhiteLists", t => t.FileExtensionWhiteList_ID, cascadeDelete: true)
                .Index(t => t.FileExtension_ID)
                .Index(t => t.FileExtensionWhiteList_ID);
            
            AddColumn("dbo.ContentLibraries", "WhiteList_ID", c => c.Guid());
            AddColumn("dbo.AppContents", "WhiteList_ID", c => c.Guid());
            AddColumn("dbo.Extensions", "WhiteList_ID", c => c.Guid());
            AddColumn("dbo.SharedContents", "WhiteList_ID", c => c.Guid());
            CreateIndex("dbo.ContentLibraries", "WhiteList_ID");
            CreateIndex("dbo.AppContents", "WhiteList_ID");
            CreateIndex("dbo.Extensions", "WhiteList_ID");
            CreateIndex("dbo.SharedContents", "WhiteList_ID");
            AddForeignKey("dbo.AppContents", "WhiteList_ID", "dbo.FileExtensionWhiteLists", "ID");
            AddForeignKey("dbo.ContentLibraries", "WhiteList_ID", "dbo.FileExtensionWhiteLists", "ID");
            AddForeignKey("dbo.Extensions", "WhiteList_ID", "dbo.FileExtensionWhiteLists", "ID");
            AddForeignKey("dbo.SharedContents", "WhiteList_ID", "dbo.FileExtensionWhiteLists", "ID");
            DropColumn("dbo.MimeTypes", "Extensions");

            dataMigrator.RunPostMigration(sql => this.Sql(sql));
        }
        
        public override void Down()
        {
            AddColumn("dbo.MimeTypes", "Extensions", c => c.String(nullable: false));
            DropForeignKey("dbo.SharedContents", "WhiteList_ID", "dbo.FileExtensionWhiteLists");
            DropForeignKey("dbo.FileExtensions", "MimeType_ID", "dbo.MimeTypes");
            DropForeignKey("dbo.FileExtensionFileExtensionWhiteLists", "FileExtensionWhiteList_ID", "dbo.FileExtensionWhiteLists");
            DropForeignKey("dbo.FileExtensionFileExtensionWhiteLists", "FileExtension_ID", "dbo.FileExtensions");
            DropForeignKey("dbo.Extensions", "WhiteList_ID", "dbo.FileExtensionWhiteLists");
            DropForeignKey("dbo.ContentLibraries", "WhiteList_ID", "dbo.FileExtensionWhiteLists");
            DropForeignKey("dbo.AppContents", "WhiteList_ID", "dbo.FileExtensionWhiteLists");
            DropIndex("dbo.FileExtensionFileExtensionWhiteLists", new[] { "FileExtensionWhiteList_ID" });
            DropIndex("dbo.FileExtensionFileExtensionWhiteLists", new[] { "FileExtension_ID" });
            DropIndex("dbo.SharedContents", new[] { "WhiteList_ID" });
            DropIndex("dbo.FileExtensions", new[] { "MimeType_ID" });
            DropIndex("dbo.FileExtensions", new[] { "Deleted" });
            DropIndex("dbo.Extensions", new[] { "WhiteList_ID" });
            DropIndex("dbo.FileExtensionWhiteLists", new[] { "Deleted" });
            DropIndex("dbo.AppContents", new[] { "WhiteList_ID" });
            DropIndex("dbo.ContentLibraries", new[] { "WhiteList_ID" });
            DropColumn("dbo.SharedContents", "WhiteList_ID");
            DropColumn("dbo.Extensions", "WhiteList_ID");
            DropColumn("dbo.AppContents", "WhiteList_ID");
            DropColumn("dbo.ContentLibraries", "WhiteList_ID");
            DropTable("dbo.FileExtensionFileExtensionWhiteLists");
            DropTable("dbo.FileExtensions");
            DropTable("dbo.FileExtensionWhiteLists");
        }
        
        private void esc(string sql)
        {
            Sql(sql);
        }
    }
}
