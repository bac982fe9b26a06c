namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AE_OnDemandApps : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.OdagEngineGroups",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        _payload = c.String(nullable: false),
                        Name = c.String(nullable: false, maxLength: 255),
                        NodeType = c.String(maxLength: 512),
                        SkipAutoCreation = c.Int(nullable: false),
                        Owner_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Users", t => t.Owner_ID)
                .Index(t => t.Deleted)
                .Index(t => t.Owner_ID);
            
            CreateTable(
                "dbo.OdagRequests",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        _payload = c.String(nullable: false),
                        Type = c.String(maxLength: 256),
                        Status = c.String(maxLength: 60),
                        SelectionsCreated = c.Int(nullable: false),
                        AppsGenerated = c.Int(nullable: false),
                        Version = c.String(maxLength: 60),
                        Observed = c.DateTime(nullable: false),
                        ClusterCreated = c.DateTime(nullable: false),
                        ElapsedTime = c.Int(nullable: false),
                        QueueTime = c.Int(nullable: false),
                        StartTime = c.DateTime(nullable: false),
                        Message = c.String(),
                        OwnerRowCount = c.Int(nullable: false),
                        Retries = c.Int(nullable: false),
                        Priority = c.Int(nullable: false),
                        OriginalOwnerUserName = c.String(),
                        NumberOfSelections = c.Long(nullable: false),
                        OriginalOwnerUserDirectory = c.String(),
                        EngineGroup_ID = c.Guid(),
                        GeneratedApp_ID = c.Guid(),
                        Link_ID = c.Guid(),
                        Owner_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.OdagEngineGroups", t => t.EngineGroup_ID)
                .ForeignKey("dbo.Apps", t => t.GeneratedApp_ID)
                .ForeignKey("dbo.OdagLinks", t => t.Link_ID)
                .ForeignKey("dbo.Users", t => t.Owner_ID)
                .Index(t => t.Deleted)
                .Index(t => t.EngineGroup_ID)
                .Index(t => t.GeneratedApp_ID)
                .Index(t => t.Link_ID)
                .Index(t => t.Owner_ID);
            
            CreateTable(
                "dbo.OdagLinks",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        _payload = c.String(nullable: false),
                        Name = c.String(nullable: false, maxLength: 255),
                        Description = c.String(maxLength: 255),
                        SelectionAppNumberOfSelections = c.Long(nullable: false),
                        NodeType = c.String(),
                        RowEstimate = c.Int(nullable: false),
                        Status = c.String(),
                        Properties = c.String(),
                        Owner_ID = c.Guid(),
                        TemplateApp_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Users", t => t.Owner_ID)
                .ForeignKey("dbo.Apps", t => t.TemplateApp_ID)
                .Index(t => t.Deleted)
                .Index(t => t.Owner_ID)
                .Index(t => t.TemplateApp_ID);
            
            CreateTable(
                "dbo.OdagModelGroups",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        _payload = c.String(nullable: false),
                        Name = c.String(nullable: false, maxLength: 255),
                        NodeType = c.String(maxLength: 512),
                        Priority = c.Int(nullable: false),
                        Owner_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Users", t => t.Owner_ID)
                .Index(t => t.Deleted)
                .Index(t => t.Owner_ID);
            
            CreateTable(
                "dbo.OdagLinkUsages",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        _payload = c.String(nullable: false),
                        Description = c.String(maxLength: 255),
                        IsPending = c.Boolean(nullable: false),
                        NumberOfSelections = c.Long(nullable: false),
                        Link_ID = c.Guid(),
                        SelectionApp_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.OdagLinks", t => t.Link_ID)
                .ForeignKey("dbo.Apps", t => t.SelectionApp_ID)
                .Index(t => t.Deleted)
                .Index(t => t.Link_ID)
                .Index(t => t.SelectionApp_ID);
            
            CreateTable(
                "dbo.OdagModelGroupOdagLinks",
                c => new
                    {
                        OdagModelGroup_ID = c.Guid(nullable: false),
                        OdagLink_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.OdagModelGroup_ID, t.OdagLink_ID })
                .ForeignKey("dbo.OdagModelGroups", t => t.OdagModelGroup_ID, cascadeDelete: true)
                .ForeignKey("dbo.OdagLinks", t => t.OdagLink_ID, cascadeDelete: true)
                .Index(t => t.OdagModelGroup_ID)
                .Index(t => t.OdagLink_ID);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.OdagEngineGroups", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.OdagRequests", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.OdagLinks", "TemplateApp_ID", "dbo.Apps");
            DropForeignKey("dbo.OdagLinks", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.OdagRequests", "Link_ID", "dbo.OdagLinks");
            DropForeignKey("dbo.OdagLinkUsages", "SelectionApp_ID", "dbo.Apps");
            DropForeignKey("dbo.OdagLinkUsages", "Link_ID", "dbo.OdagLinks");
            DropForeignKey("dbo.OdagModelGroups", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.OdagModelGroupOdagLinks", "OdagLink_ID", "dbo.OdagLinks");
            DropForeignKey("dbo.OdagModelGroupOdagLinks", "OdagModelGroup_ID", "dbo.OdagModelGroups");
            DropForeignKey("dbo.OdagRequests", "GeneratedApp_ID", "dbo.Apps");
            DropForeignKey("dbo.OdagRequests", "EngineGroup_ID", "dbo.OdagEngineGroups");
            DropIndex("dbo.OdagModelGroupOdagLinks", new[] { "OdagLink_ID" });
            DropIndex("dbo.OdagModelGroupOdagLinks", new[] { "OdagModelGroup_ID" });
            DropIndex("dbo.OdagLinkUsages", new[] { "SelectionApp_ID" });
            DropIndex("dbo.OdagLinkUsages", new[] { "Link_ID" });
            DropIndex("dbo.OdagLinkUsages", new[] { "Deleted" });
            DropIndex("dbo.OdagModelGroups", new[] { "Owner_ID" });
            DropIndex("dbo.OdagModelGroups", new[] { "Deleted" });
            DropIndex("dbo.OdagLinks", new[] { "TemplateApp_ID" });
            DropIndex("dbo.OdagLinks", new[] { "Owner_ID" });
            DropIndex("dbo.OdagLinks", new[] { "Deleted" });
            DropIndex("dbo.OdagRequests", new[] { "Owner_ID" });
            DropIndex("dbo.OdagRequests", new[] { "Link_ID" });
            DropIndex("dbo.OdagRequests", new[] { "GeneratedApp_ID" });
            DropIndex("dbo.OdagRequests", new[] { "EngineGroup_ID" });
            DropIndex("dbo.OdagRequests", new[] { "Deleted" });
            DropIndex("dbo.OdagEngineGroups", new[] { "Owner_ID" });
            DropIndex("dbo.OdagEngineGroups", new[] { "Deleted" });
            DropTable("dbo.OdagModelGroupOdagLinks");
            DropTable("dbo.OdagLinkUsages");
            DropTable("dbo.OdagModelGroups");
            DropTable("dbo.OdagLinks");
            DropTable("dbo.OdagRequests");
            DropTable("dbo.OdagEngineGroups");
        }
    }
}
