#pragma warning disable 1591

namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "Repository.Content",
                c => new
                    {
                        ContentType = c.Guid(nullable: false),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.ContentType);
            
            CreateTable(
                "Repository.CustomItemProperty",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Name = c.String(maxLength: 255),
                        PropertyDefinition = c.String(maxLength: 255),
                        VisualHintTemplate = c.String(maxLength: 511),
                        CustomItem_ID = c.Guid(nullable: false),
                        Property_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.CustomItem", t => t.CustomItem_ID)
                .ForeignKey("Repository.CustomItemProperty", t => t.Property_ID)
                .Index(t => t.CustomItem_ID)
                .Index(t => t.Property_ID);
            
            CreateTable(
                "Repository.CustomItem",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Name = c.String(maxLength: 255),
                        Title = c.String(maxLength: 255),
                        SortOrder = c.Int(nullable: false),
                        IsRootLevelItem = c.Boolean(nullable: false),
                        BaseCharts_UpdateSheet = c.DateTime(precision: 7, storeType: "datetime2"),
                        BaseCharts_DocumentLastReloaded = c.DateTime(precision: 7, storeType: "datetime2"),
                        BaseCharts_NeverEmpty = c.Boolean(nullable: false),
                        BaseCharts_OtherTotalSpec_Mode = c.Int(nullable: false),
                        BaseCharts_OtherTotalSpec_OtherCounter = c.Int(nullable: false),
                        BaseCharts_OtherTotalSpec_OtherLabel = c.String(maxLength: 255),
                        BaseCharts_OtherTotalSpec_OtherMessageText = c.Int(nullable: false),
                        BaseCharts_OtherTotalSpec_OtherTotalCounter = c.Int(nullable: false),
                        BaseCharts_OtherTotalSpec_OtherLimit = c.Int(nullable: false),
                        BaseCharts_OtherTotalSpec_OtherIsUsingHashedValue = c.Boolean(nullable: false),
                        BaseCharts_OtherTotalSpec_OtherIsAlwaysPresent = c.Boolean(nullable: false),
                        BaseCharts_OtherTotalSpec_OtherUpper = c.Double(nullable: false),
                        BaseCharts_OtherTotalSpec_OtherLower = c.Double(nullable: false),
                        BaseCharts_OtherTotalSpec_OtherStrings = c.String(maxLength: 511),
                        BaseCharts_OtherTotalSpec_OtherReferences = c.String(maxLength: 511),
                        BaseCharts_NullPointAsValue = c.Boolean(nullable: false),
                        BaseCharts_ReloadPartial = c.Boolean(nullable: false),
                        BaseCharts_DocumentLoadedDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        CustomItemGroup1_ID = c.Guid(),
                        CustomItemGroup2_ID = c.Guid(),
                        Widget_ID = c.Guid(),
                        BaseCharts_OtherTotalSpec_CurrentSelection_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.CustomItemGroup", t => t.CustomItemGroup1_ID)
                .ForeignKey("Repository.CustomItemGroup", t => t.CustomItemGroup2_ID)
                .ForeignKey("Repository.Widget", t => t.Widget_ID)
                .ForeignKey("Repository.CurrentSelection", t => t.BaseCharts_OtherTotalSpec_CurrentSelection_ID)
                .Index(t => t.CustomItemGroup1_ID)
                .Index(t => t.CustomItemGroup2_ID)
                .Index(t => t.Widget_ID)
                .Index(t => t.BaseCharts_OtherTotalSpec_CurrentSelection_ID);
            
            CreateTable(
                "Repository.CustomItemGroup",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Name = c.String(maxLength: 255),
                        Title = c.String(maxLength: 255),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "Repository.CurrentSelection",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        Name = c.String(maxLength: 255),
                        IsLocked = c.Boolean(nullable: false),
                        App_ID = c.Guid(),
                        Sheet_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.App", t => t.App_ID)
                .ForeignKey("Repository.Sheet", t => t.Sheet_ID)
                .Index(t => t.App_ID)
                .Index(t => t.Sheet_ID);
            
            CreateTable(
                "Repository.Sheet",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                        SkipStore = c.Boolean(nullable: false),
                        HasQBColumn = c.Boolean(nullable: false),
                        Name = c.String(maxLength: 255),
                        Description = c.String(maxLength: 511),
                        Rank = c.Int(nullable: false),
                        Published = c.Boolean(nullable: false),
                        PublishTime = c.DateTime(nullable: false),
                        Approved = c.Boolean(nullable: false),
                        Owner_ID = c.Guid(nullable: false),
                        App_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.User", t => t.Owner_ID)
                .ForeignKey("Repository.App", t => t.App_ID)
                .Index(t => t.Owner_ID)
                .Index(t => t.App_ID);
            
            CreateTable(
                "Repository.User",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                        SkipStore = c.Boolean(nullable: false),
                        HasQBColumn = c.Boolean(nullable: false),
                        UserDirectory = c.String(),
                        UserId = c.String(),
                        Name = c.String(),
                        RolesXml = c.String(),
                        PropertiesXml = c.String(),
                        PublishTimeStamp = c.DateTime(),
                        Deleted = c.Boolean(nullable: false),
                        Blacklisted = c.Boolean(nullable: false),
                        InactiveSince = c.DateTime(),
                        Inactive = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "Repository.App",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        Name = c.String(maxLength: 255),
                        Description = c.String(),
                        ThumbnailId = c.Guid(nullable: false),
                        AttributesXmlData = c.String(),
                        AppType = c.Int(nullable: false),
                        EngineVersion = c.String(maxLength: 255),
                        FileLocation_Path = c.String(maxLength: 255),
                        FileLocation_AppId = c.Guid(nullable: false),
                        FileLocation_SpaceId = c.Guid(nullable: false),
                        FileLocation_FileFolderType = c.Int(nullable: false),
                        FileLocation_InternalPath = c.String(maxLength: 255),
                        FileLocation_FileName = c.String(maxLength: 255),
                        Owner_ID = c.Guid(nullable: false),
                        Space_ID = c.Guid(),
                        Stream_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.User", t => t.Owner_ID)
                .ForeignKey("Repository.Space", t => t.Space_ID)
                .ForeignKey("Repository.Stream", t => t.Stream_ID)
                .Index(t => t.Owner_ID)
                .Index(t => t.Space_ID)
                .Index(t => t.Stream_ID);
            
            CreateTable(
                "Repository.AppObject",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                        SkipStore = c.Boolean(nullable: false),
                        HasQBColumn = c.Boolean(nullable: false),
                        _ThumbnailId = c.Guid(),
                        ObjectType = c.String(),
                        Properties_Path = c.String(maxLength: 255),
                        Properties_AppId = c.Guid(nullable: false),
                        Properties_SpaceId = c.Guid(nullable: false),
                        Properties_FileFolderType = c.Int(nullable: false),
                        Properties_InternalPath = c.String(maxLength: 255),
                        Properties_FileName = c.String(maxLength: 255),
                        PropertyProvider_Path = c.String(maxLength: 255),
                        PropertyProvider_AppId = c.Guid(nullable: false),
                        PropertyProvider_SpaceId = c.Guid(nullable: false),
                        PropertyProvider_FileFolderType = c.Int(nullable: false),
                        PropertyProvider_InternalPath = c.String(maxLength: 255),
                        PropertyProvider_FileName = c.String(maxLength: 255),
                        Continuous = c.Boolean(),
                        _ContentTypes = c.Guid(),
                        App_ID = c.Guid(),
                        AttributesXmlData = c.String(),
                        SessionLocationID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.App", t => t.App_ID)
                .Index(t => t.App_ID);
            
            CreateTable(
                "Repository.Space",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        Name = c.String(),
                        Description = c.String(),
                        Type = c.String(),
                        OwnerID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "Repository.Stream",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        Name = c.String(),
                        OwnerID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "Repository.SheetObject",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                        SkipStore = c.Boolean(nullable: false),
                        HasQBColumn = c.Boolean(nullable: false),
                        _ThumbnailId = c.Guid(),
                        ObjectType = c.String(),
                        Properties_Path = c.String(maxLength: 255),
                        Properties_AppId = c.Guid(nullable: false),
                        Properties_SpaceId = c.Guid(nullable: false),
                        Properties_FileFolderType = c.Int(nullable: false),
                        Properties_InternalPath = c.String(maxLength: 255),
                        Properties_FileName = c.String(maxLength: 255),
                        PropertyProvider_Path = c.String(maxLength: 255),
                        PropertyProvider_AppId = c.Guid(nullable: false),
                        PropertyProvider_SpaceId = c.Guid(nullable: false),
                        PropertyProvider_FileFolderType = c.Int(nullable: false),
                        PropertyProvider_InternalPath = c.String(maxLength: 255),
                        PropertyProvider_FileName = c.String(maxLength: 255),
                        Continuous = c.Boolean(),
                        _ContentTypes = c.Guid(),
                        Sheet_ID = c.Guid(),
                        AttributesXmlData = c.String(),
                        SessionLocationID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.Sheet", t => t.Sheet_ID)
                .Index(t => t.Sheet_ID);
            
            CreateTable(
                "Repository.Script",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                        SkipStore = c.Boolean(nullable: false),
                        HasQBColumn = c.Boolean(nullable: false),
                        Value = c.String(maxLength: 8192),
                        App_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.App", t => t.App_ID)
                .Index(t => t.App_ID);
            
            CreateTable(
                "Repository.StoryObject",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                        SkipStore = c.Boolean(nullable: false),
                        HasQBColumn = c.Boolean(nullable: false),
                        _ThumbnailId = c.Guid(),
                        ObjectType = c.String(),
                        Properties_Path = c.String(maxLength: 255),
                        Properties_AppId = c.Guid(nullable: false),
                        Properties_SpaceId = c.Guid(nullable: false),
                        Properties_FileFolderType = c.Int(nullable: false),
                        Properties_InternalPath = c.String(maxLength: 255),
                        Properties_FileName = c.String(maxLength: 255),
                        PropertyProvider_Path = c.String(maxLength: 255),
                        PropertyProvider_AppId = c.Guid(nullable: false),
                        PropertyProvider_SpaceId = c.Guid(nullable: false),
                        PropertyProvider_FileFolderType = c.Int(nullable: false),
                        PropertyProvider_InternalPath = c.String(maxLength: 255),
                        PropertyProvider_FileName = c.String(maxLength: 255),
                        Continuous = c.Boolean(),
                        _ContentTypes = c.Guid(),
                        App_ID = c.Guid(),
                        AttributesXmlData = c.String(),
                        SessionLocationID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.App", t => t.App_ID)
                .Index(t => t.App_ID);
            
            CreateTable(
                "Repository.Record",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                        SkipStore = c.Boolean(nullable: false),
                        HasQBColumn = c.Boolean(nullable: false),
                        AuthorizationAppData = c.String(),
                        Owner_ID = c.Guid(nullable: false),
                        FileLocation_App_ID = c.Guid(),
                        Tasks_LoadScript1_ID = c.Guid(),
                        Tasks_LoadScript2_ID = c.Guid(),
                        Tasks_Reload_ID = c.Guid(),
                        Tasks_Reload1_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.User", t => t.Owner_ID)
                .ForeignKey("Repository.App", t => t.FileLocation_App_ID)
                .ForeignKey("Repository.Task", t => t.Tasks_LoadScript1_ID)
                .ForeignKey("Repository.Task", t => t.Tasks_LoadScript2_ID)
                .ForeignKey("Repository.Task", t => t.Tasks_Reload_ID)
                .ForeignKey("Repository.Task", t => t.Tasks_Reload1_ID)
                .Index(t => t.Owner_ID)
                .Index(t => t.FileLocation_App_ID)
                .Index(t => t.Tasks_LoadScript1_ID)
                .Index(t => t.Tasks_LoadScript2_ID)
                .Index(t => t.Tasks_Reload_ID)
                .Index(t => t.Tasks_Reload1_ID);
            
            CreateTable(
                "Repository.Task",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                        SkipStore = c.Boolean(nullable: false),
                        HasQBColumn = c.Boolean(nullable: false),
                        TaskId = c.String(),
                        TaskName = c.String(),
                        TaskDescription = c.String(),
                        FileName = c.String(),
                        AppId = c.String(),
                        Record_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.Record", t => t.Record_ID)
                .Index(t => t.Record_ID);
            
            CreateTable(
                "Repository.UserDirectory",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.String(),
                        SkipStore = c.Boolean(nullable: false),
                        HasQBColumn = c.Boolean(nullable: false),
                        UserDirectoryName = c.String(),
                        Name = c.String(),
                        ConfigAccessKey = c.String(),
                        ConfigConnectionString = c.String(),
                        ConfigDomainAliasName = c.String(),
                        ConfigDomainAliasNtLegacy = c.Boolean(nullable: false),
                        ConfigDomainName = c.String(),
                        ConfigENV = c.String(),
                        ConfigEnv = c.String(),
                        ConfigExchangeConnectorReference_ID = c.Guid(),
                        ConfigExchangeConnectorReference_UserDirectoryId = c.String(),
                        ConfigExchangeConnectorReference_UserDirectoryName = c.String(),
                        ConfigExchangeConnectorReference_FullName = c.String(),
                        ConfigExchangeConnectorReference_IsFolder = c.Boolean(nullable: false),
                        ConfigExchangeConnectorReference_LoadDate = c.DateTime(),
                        ConfigExternalFilter = c.String(),
                        ConfigExternalFilterIsValid = c.Boolean(nullable: false),
                        ConfigFilter = c.String(),
                        ConfigFilterIsValid = c.Boolean(nullable: false),
                        ConfigFilterType = c.Int(nullable: false),
                        ConfigForestName = c.String(),
                        ConfigGetRolesFromGroup = c.Boolean(nullable: false),
                        ConfigGetRolesFromRestToken = c.Boolean(nullable: false),
                        ConfigIncludeInRoles = c.Boolean(nullable: false),
                        ConfigIncremental = c.Boolean(nullable: false),
                        ConfigInterestedGroupsIsLoad = c.Boolean(nullable: false),
                        ConfigInterestedGroupsLoadRejected = c.Boolean(nullable: false),
                        ConfigInterestedGroupsReloadAtReject = c.Boolean(nullable: false),
                        ConfigInterestedGroupsReloadMinutes = c.Int(nullable: false),
                        ConfigInterestedGroupsUnlistGroups = c.Boolean(nullable: false),
                        ConfigInterestedGroupsWhenNotExists = c.Int(nullable: false),
                        ConfigIsANAMigrated = c.Boolean(nullable: false),
                        ConfigKerberosMultipleRealms = c.String(),
                        ConfigLoadInfo = c.String(),
                        ConfigLoadMethod = c.Int(nullable: false),
                        ConfigLogOnDomain = c.String(),
                        ConfigLogOnPassword = c.String(),
                        ConfigLogOnPasswordIsValid = c.Boolean(nullable: false),
                        ConfigLogOnUser = c.String(),
                        ConfigPageSize = c.Int(nullable: false),
                        ConfigPassword = c.String(),
                        ConfigPasswordIsValid = c.Boolean(nullable: false),
                        ConfigPort = c.Int(nullable: false),
                        ConfigReferralChase = c.String(),
                        ConfigReloadUserAtLogin = c.Boolean(nullable: false),
                        ConfigRoleBase = c.String(),
                        ConfigRoleDomain = c.String(),
                        ConfigSamAccountNameAsUserId = c.Boolean(nullable: false),
                        ConfigSearchAttributes = c.String(),
                        ConfigSearchBase = c.String(),
                        ConfigSearchDn = c.Boolean(nullable: false),
                        ConfigSearchFilter = c.String(),
                        ConfigSecret = c.String(),
                        ConfigSelectAttributes = c.String(),
                        ConfigSelectBase = c.String(),
                        ConfigSelectFilter = c.String(),
                        ConfigSelectLimit = c.Int(nullable: false),
                        ConfigSelectScope = c.Int(nullable: false),
                        ConfigSelectUser = c.String(),
                        ConfigServer = c.String(),
                        ConfigServerFolder = c.String(),
                        ConfigServerPassword = c.String(),
                        ConfigServerURL = c.String(),
                        ConfigServerUser = c.String(),
                        ConfigSetAdcredentialsForServer = c.Boolean(nullable: false),
                        ConfigTimeout = c.Int(nullable: false),
                        ConfigUseGroupAsRole = c.Boolean(nullable: false),
                        ConfigUseFailover = c.Boolean(nullable: false),
                        ConfigUseGlobalCatalog = c.Boolean(nullable: false),
                        ConfigUserBase = c.String(),
                        ConfigUserDomain = c.String(),
                        ConfigUserMustExist = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("Repository.ExchangeConnectorReference", t => t.ConfigExchangeConnectorReference_ID)
                .Index(t => t.ConfigExchangeConnectorReference_ID);
            
            CreateTable(
                "Repository.ExchangeConnectorReference",
                c => new
                    {
                        ID = c.Guid(),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        UserDirectoryId = c.String(),
                        UserDirectoryName = c.String(),
                        FullName = c.String(),
                        IsFolder = c.Boolean(nullable: false),
                        LoadDate = c.DateTime(),
                    })
                .PrimaryKey(t => t.ID);
            
        }
        
        public override void Down()
        {
            DropForeignKey("Repository.UserDirectory", "ConfigExchangeConnectorReference_ID", "Repository.ExchangeConnectorReference");
            DropForeignKey("Repository.Record", "Tasks_Reload1_ID", "Repository.Task");
            DropForeignKey("Repository.Record", "Tasks_Reload_ID", "Repository.Task");
            DropForeignKey("Repository.Record", "Tasks_LoadScript2_ID", "Repository.Task");
            DropForeignKey("Repository.Record", "Tasks_LoadScript1_ID", "Repository.Task");
            DropForeignKey("Repository.Task", "Record_ID", "Repository.Record");
            DropForeignKey("Repository.Record", "FileLocation_App_ID", "Repository.App");
            DropForeignKey("Repository.Record", "Owner_ID", "Repository.User");
            DropForeignKey("Repository.StoryObject", "App_ID", "Repository.App");
            DropForeignKey("Repository.Script", "App_ID", "Repository.App");
            DropForeignKey("Repository.SheetObject", "Sheet_ID", "Repository.Sheet");
            DropForeignKey("Repository.CurrentSelection", "Sheet_ID", "Repository.Sheet");
            DropForeignKey("Repository.Sheet", "App_ID", "Repository.App");
            DropForeignKey("Repository.Sheet", "Owner_ID", "Repository.User");
            DropForeignKey("Repository.AppObject", "App_ID", "Repository.App");
            DropForeignKey("Repository.App", "Stream_ID", "Repository.Stream");
            DropForeignKey("Repository.App", "Space_ID", "Repository.Space");
            DropForeignKey("Repository.App", "Owner_ID", "Repository.User");
            DropForeignKey("Repository.CurrentSelection", "App_ID", "Repository.App");
            DropForeignKey("Repository.CustomItem", "BaseCharts_OtherTotalSpec_CurrentSelection_ID", "Repository.CurrentSelection");
            DropForeignKey("Repository.CustomItem", "Widget_ID", "Repository.Widget");
            DropForeignKey("Repository.CustomItem", "CustomItemGroup2_ID", "Repository.CustomItemGroup");
            DropForeignKey("Repository.CustomItem", "CustomItemGroup1_ID", "Repository.CustomItemGroup");
            DropForeignKey("Repository.CustomItemProperty", "Property_ID", "Repository.CustomItemProperty");
            DropForeignKey("Repository.CustomItemProperty", "CustomItem_ID", "Repository.CustomItem");
            DropIndex("Repository.UserDirectory", new[] { "ConfigExchangeConnectorReference_ID" });
            DropIndex("Repository.Record", new[] { "Tasks_Reload1_ID" });
            DropIndex("Repository.Record", new[] { "Tasks_Reload_ID" });
            DropIndex("Repository.Record", new[] { "Tasks_LoadScript2_ID" });
            DropIndex("Repository.Record", new[] { "Tasks_LoadScript1_ID" });
            DropIndex("Repository.Task", new[] { "Record_ID" });
            DropIndex("Repository.Record", new[] { "FileLocation_App_ID" });
            DropIndex("Repository.Record", new[] { "Owner_ID" });
            DropIndex("Repository.StoryObject", new[] { "App_ID" });
            DropIndex("Repository.Script", new[] { "App_ID" });
            DropIndex("Repository.SheetObject", new[] { "Sheet_ID" });
            DropIndex("Repository.CurrentSelection", new[] { "Sheet_ID" });
            DropIndex("Repository.Sheet", new[] { "App_ID" });
            DropIndex("Repository.Sheet", new[] { "Owner_ID" });
            DropIndex("Repository.AppObject", new[] { "App_ID" });
            DropIndex("Repository.App", new[] { "Stream_ID" });
            DropIndex("Repository.App", new[] { "Space_ID" });
            DropIndex("Repository.App", new[] { "Owner_ID" });
            DropIndex("Repository.CurrentSelection", new[] { "App_ID" });
            DropIndex("Repository.CustomItem", new[] { "BaseCharts_OtherTotalSpec_CurrentSelection_ID" });
            DropIndex("Repository.CustomItem", new[] { "Widget_ID" });
            DropIndex("Repository.CustomItem", new[] { "CustomItemGroup2_ID" });
            DropIndex("Repository.CustomItem", new[] { "CustomItemGroup1_ID" });
            DropIndex("Repository.CustomItemProperty", new[] { "Property_ID" });
            DropIndex("Repository.CustomItemProperty", new[] { "CustomItem_ID" });
            DropTable("Repository.ExchangeConnectorReference");
            DropTable("Repository.UserDirectory");
            DropTable("Repository.Task");
            DropTable("Repository.Record");
            DropTable("Repository.StoryObject");
            DropTable("Repository.Script");
            DropTable("Repository.SheetObject");
            DropTable("Repository.Stream");
            DropTable("Repository.Space");
            DropTable("Repository.AppObject");
            DropTable("Repository.App");
            DropTable("Repository.User");
            DropTable("Repository.Sheet");
            DropTable("Repository.CurrentSelection");
            DropTable("Repository.CustomItemGroup");
            DropTable("Repository.CustomItem");
            DropTable("Repository.CustomItemProperty");
            DropTable("Repository.Content");
        }
    }
}
