namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class InitialSchema : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "Repository.AuditLogEntry",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Time = c.DateTime(nullable: false, precision: 7),
                        Type = c.String(nullable: false, maxLength: 255, unicode: false),
                        Message = c.String(nullable: false, unicode: false),
                        UserId = c.Guid(nullable: false),
                        UserName = c.String(nullable: false, maxLength: 255, unicode: false),
                        UserDirectory = c.String(nullable: false, maxLength: 255, unicode: false),
                        UserEmail = c.String(unicode: false),
                        UserInfo = c.String(unicode: false),
                        UserRoles = c.String(unicode: false),
                        DetailType = c.String(nullable: false, unicode: false),
                        Details = c.String(nullable: false, unicode: false),
                        Origin = c.String(unicode: false),
                        Context = c.String(unicode: false),
                        Result = c.String(unicode: false),
                        ResultCode = c.Int(),
                        Category = c.String(nullable: false, maxLength: 255, unicode: false),
                        Subcategory = c.String(nullable: false, maxLength: 255, unicode: false),
                        PrincipalType = c.String(maxLength: 255, unicode: false),
                        PrincipalName = c.String(maxLength: 255, unicode: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Time);
            
            CreateTable(
                "Repository.Certificates",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        Name = c.String(nullable: false, maxLength: 255, unicode: false),
                        CommonName = c.String(nullable: false, maxLength: 255, unicode: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Created);
            
            CreateTable(
                "Repository.CustomProperties",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        Name = c.String(nullable: false, maxLength: 255, unicode: false),
                        Definition = c.String(unicode: false),
                        ValueType = c.String(nullable: false, unicode: false),
                        ChoiceValues = c.String(maxLength: 4000, unicode: false),
                        CreatedDate = c.DateTime(precision: 7),
                        ModifiedDate = c.DateTime(precision: 7),
                        SourceId = c.Guid(nullable: false),
                        Engine = c.String(maxLength: 10, unicode: false),
                        BuiltIn = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Repository.Metadata", t => t.SourceId, cascadeDelete: true)
                .Index(t => t.Created)
                .Index(t => new { t.SourceId, t.Name }, unique: true, name: "UIX_Repository_CustomProperties")
                .Index(t => t.SourceId);
            
            CreateTable(
                "Repository.Items",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        ParentId = c.Guid(nullable: false),
                        Type = c.String(nullable: false, maxLength: 255, unicode: false),
                        Children = c.String(nullable: false, unicode: false),
                        Path = c.String(nullable: false, unicode: false),
                        Content = c.String(nullable: false, unicode: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Repository.Items", t => t.ParentId)
                .Index(t => t.Created)
                .Index(t => new { t.ParentId, t.Type }, unique: true, name: "UIX_Repository_Items");
            
            CreateTable(
                "Repository.License",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        LicenseKey = c.String(unicode: false),
                        ControlNumber = c.String(maxLength: 255, unicode: false),
                        CustomName = c.String(maxLength: 255, unicode: false),
                        LicenseProductName = c.String(maxLength: 255, unicode: false),
                        GroupId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Repository.Metadata", t => t.GroupId, cascadeDelete: true)
                .Index(t => t.Created)
                .Index(t => t.GroupId, name: "IX_License_GroupId");
            
            CreateTable(
                "Repository.Metadata",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        LastUpdate = c.DateTime(nullable: false, precision: 7),
                        LatestAction = c.Int(nullable: false),
                        MetaNodeName = c.String(nullable: false, maxLength: 255, unicode: false),
                        NodePurpose = c.String(nullable: false, maxLength: 20, unicode: false),
                        Version = c.String(nullable: false, unicode: false),
                        LastBackupPath = c.String(unicode: false),
                        LastRepositoryBackupPath = c.String(unicode: false),
                        OneTimePassword = c.String(unicode: false),
                        RepositoryInstanceId = c.Guid(),
                        GalaxyId = c.Guid(),
                        Data = c.String(unicode: false),
                        RequestHash = c.String(maxLength: 255, unicode: false),
                        ResponseHash = c.String(maxLength: 255, unicode: false),
                        Domain = c.String(unicode: false),
                        ServiceSettings = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Created)
                .Index(t => t.NodePurpose, name: "IX_Repository_Metadata_NodePurpose");
            
            CreateTable(
                "Repository.ProxyNodes",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        Hostname = c.String(nullable: false, maxLength: 255, unicode: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Created);
            
            CreateTable(
                "Repository.Services",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        Name = c.String(nullable: false, maxLength: 255, unicode: false),
                        Type = c.String(nullable: false, maxLength: 255, unicode: false),
                        Settings = c.String(nullable: false, unicode: false),
                        ServiceState = c.String(maxLength: 255, unicode: false),
                        ServiceStateMessage = c.String(unicode: false),
                        StartType = c.String(maxLength: 255, unicode: false),
                        NodeId = c.Guid(nullable: false),
                        RunAsAccountId = c.Guid(),
                        UserId = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Repository.Metadata", t => t.NodeId, cascadeDelete: true)
                .Index(t => t.Created);
            
            CreateTable(
                "Repository.Tasks",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        StartedAt = c.DateTime(precision: 7),
                        FinishedAt = c.DateTime(precision: 7),
                        KeepAliveAt = c.DateTime(precision: 7),
                        FailedAttempts = c.Int(nullable: false),
                        Category = c.String(unicode: false),
                        JobType = c.String(maxLength: 64, unicode: false),
                        DecoratorType = c.String(maxLength: 64, unicode: false),
                        RequiredNodePurpose = c.String(maxLength: 20, unicode: false),
                        SourceNodeId = c.Guid(nullable: false),
                        ExecutingNodeId = c.Guid(),
                        Payload = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Repository.Metadata", t => t.SourceNodeId, cascadeDelete: true)
                .Index(t => t.Created)
                .Index(t => new { t.JobType, t.DecoratorType }, name: "IX_Repository_Tasks_Job_Decorator")
                .Index(t => t.SourceNodeId);
            
            CreateTable(
                "Repository.Certificate_CustomProperty",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        Value = c.String(unicode: false),
                        CertificatesId = c.Guid(nullable: false),
                        CustomPropertyId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Repository.Certificates", t => t.CertificatesId, cascadeDelete: true)
                .ForeignKey("Repository.CustomProperties", t => t.CustomPropertyId, cascadeDelete: true)
                .Index(t => t.Created)
                .Index(t => new { t.CertificatesId, t.CustomPropertyId }, unique: true, name: "UIX_Repository_Certificate_CustomProperty");
            
            CreateTable(
                "Repository.Metadata_CustomProperty",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        Value = c.String(unicode: false),
                        CreatedDate = c.DateTime(precision: 7),
                        ModifiedDate = c.DateTime(precision: 7),
                        MetadataId = c.Guid(nullable: false),
                        CustomPropertyId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Repository.CustomProperties", t => t.CustomPropertyId, cascadeDelete: true)
                .ForeignKey("Repository.Metadata", t => t.MetadataId, cascadeDelete: true)
                .Index(t => t.Created)
                .Index(t => new { t.MetadataId, t.CustomPropertyId }, unique: true, name: "UIX_Repository_Metadata_CustomProperty")
                .Index(t => t.MetadataId);
            
            CreateTable(
                "Repository.ProxyNode_License",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        LicenseId = c.Guid(nullable: false),
                        ProxyNodeId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Repository.License", t => t.LicenseId)
                .ForeignKey("Repository.ProxyNodes", t => t.ProxyNodeId)
                .Index(t => t.Created)
                .Index(t => new { t.ProxyNodeId, t.LicenseId }, unique: true, name: "UIX_Repository_ProxyNode_License");
            
            CreateTable(
                "Repository.ServiceDependencies",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Modified = c.DateTime(nullable: false, precision: 7),
                        ModifiedRemotelyAt = c.DateTime(precision: 7),
                        Deleted = c.DateTime(precision: 7),
                        Dependency = c.Guid(nullable: false),
                        DependencyType = c.Int(nullable: false),
                        ServiceId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Repository.Services", t => t.ServiceId, cascadeDelete: true)
                .Index(t => t.Created)
                .Index(t => t.ServiceId);
            
        }
        
        public override void Down()
        {
            DropForeignKey("Repository.ServiceDependencies", "ServiceId", "Repository.Services");
            DropForeignKey("Repository.ProxyNode_License", "ProxyNodeId", "Repository.ProxyNodes");
            DropForeignKey("Repository.ProxyNode_License", "LicenseId", "Repository.License");
            DropForeignKey("Repository.Metadata_CustomProperty", "MetadataId", "Repository.Metadata");
            DropForeignKey("Repository.Metadata_CustomProperty", "CustomPropertyId", "Repository.CustomProperties");
            DropForeignKey("Repository.Certificate_CustomProperty", "CustomPropertyId", "Repository.CustomProperties");
            DropForeignKey("Repository.Certificate_CustomProperty", "CertificatesId", "Repository.Certificates");
            DropForeignKey("Repository.Tasks", "SourceNodeId", "Repository.Metadata");
            DropForeignKey("Repository.Services", "NodeId", "Repository.Metadata");
            DropForeignKey("Repository.License", "GroupId", "Repository.Metadata");
            DropForeignKey("Repository.CustomProperties", "SourceId", "Repository.Metadata");
            DropIndex("Repository.ServiceDependencies", new[] { "ServiceId" });
            DropIndex("Repository.ProxyNode_License", "UIX_Repository_ProxyNode_License");
            DropIndex("Repository.Metadata_CustomProperty", new[] { "MetadataId" });
            DropIndex("Repository.Metadata_CustomProperty", "UIX_Repository_Metadata_CustomProperty");
            DropIndex("Repository.Certificate_CustomProperty", "UIX_Repository_Certificate_CustomProperty");
            DropIndex("Repository.Tasks", new[] { "SourceNodeId" });
            DropIndex("Repository.Tasks", "IX_Repository_Tasks_Job_Decorator");
            DropIndex("Repository.Services", new[] { "Created" });
            DropIndex("Repository.ProxyNodes", new[] { "Created" });
            DropIndex("Repository.Metadata", "IX_Repository_Metadata_NodePurpose");
            DropIndex("Repository.License", "IX_License_GroupId");
            DropIndex("Repository.Items", "UIX_Repository_Items");
            DropIndex("Repository.CustomProperties", new[] { "SourceId" });
            DropIndex("Repository.CustomProperties", "UIX_Repository_CustomProperties");
            DropIndex("Repository.Certificates", new[] { "Created" });
            DropIndex("Repository.AuditLogEntry", new[] { "Time" });
            DropTable("Repository.ServiceDependencies");
            DropTable("Repository.ProxyNode_License");
            DropTable("Repository.Metadata_CustomProperty");
            DropTable("Repository.Certificate_CustomProperty");
            DropTable("Repository.Tasks");
            DropTable("Repository.Services");
            DropTable("Repository.ProxyNodes");
            DropTable("Repository.Metadata");
            DropTable("Repository.License");
            DropTable("Repository.Items");
            DropTable("Repository.CustomProperties");
            DropTable("Repository.Certificates");
            DropTable("Repository.AuditLogEntry");
        }
    }
}
