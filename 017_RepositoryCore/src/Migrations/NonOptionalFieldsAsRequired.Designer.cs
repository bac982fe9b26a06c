namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class NonOptionalFieldsAsRequired : DbMigration, IMigrationMetadata
    {	
		
        public override void Up()
        {
            AlterColumn("dbo.SharedContentUsers", "ExternalSharingId", c => c.String());
            AlterColumn("dbo.SharedContentUsers", "Name", c => c.String(nullable: false, maxLength: 500));
            AlterColumn("dbo.SharedContentUsers", "Email", c => c.String());
            AlterColumn("dbo.SharedContentUsers", "Key", c => c.String());
            AlterColumn("dbo.SharedContentUsers", "SharedLink", c => c.String());
            AlterColumn("dbo.SharedContentUsers", "SharedContentId", c => c.String());
            AlterColumn("dbo.ExternalShares", "ExternalSharingId", c => c.String(maxLength: 500));
            AlterColumn("dbo.SharingEvents", "FileName", c => c.String(nullable: false, maxLength: 500));
            AlterColumn("dbo.SharingEvents", "SharedLink", c => c.String());
            AlterColumn("dbo.SharingEvents", "CallbackURL", c => c.String());
            AlterColumn("dbo.SharingEvents", "OutcomeMessage", c => c.String());
            AlterColumn("dbo.SharingEvents", "SenderEmail", c => c.String());
            AlterColumn("dbo.SharingEvents", "ReceiverEmail", c => c.String());
            AlterColumn("dbo.ExtensionGroups", "Description", c => c.String());
            AlterColumn("dbo.Preferences", "Type", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("dbo.Preferences", "Key", c => c.String(nullable: false, maxLength: 250));
            AlterColumn("dbo.Preferences", "Value", c => c.String(nullable: false, maxLength: 500));
            AlterColumn("dbo.AppLocks", "Description", c => c.String(nullable: false, maxLength: 1024));
            AlterColumn("dbo.LinkRelations", "Description", c => c.String());
            AlterColumn("dbo.EngineCertificates", "KeyAlgorithm", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("dbo.EngineCertificates", "Signature", c => c.String(nullable: false, maxLength: 255));
            AlterColumn("dbo.EngineCertificates", "Value", c => c.String(nullable: false, maxLength: 500));
            AlterColumn("dbo.HubSources", "Description", c => c.String());
            AlterColumn("dbo.AppsDistribute", "SourceAppId", c => c.String(nullable: false, maxLength: 36));
            AlterColumn("dbo.AppsDistribute", "Name", c => c.String(nullable: false, maxLength: 500));
            AlterColumn("dbo.AppsDistribute", "ServerNodeId", c => c.String(nullable: false, maxLength: 36));
            AlterColumn("dbo.DataModelStatistics", "Description", c => c.String(nullable: false, maxLength: 500));
            AlterColumn("dbo.SaasAutoreloadFileItems", "TenantId", c => c.String(nullable: false, maxLength: 36));
            AlterColumn("dbo.SaasAutoreloadFolderItems", "TenantId", c => c.String(nullable: false, maxLength: 36));
            AlterColumn("dbo.ErrorLogs", "ServerName", c => c.String());
            AlterColumn("dbo.ErrorLogs", "Version", c => c.String());
            AlterColumn("dbo.UpdateFilterStates", "State", c => c.String(nullable: false, maxLength: 36));
            AlterColumn("dbo.Settings", "Title", c => c.String(nullable: false, maxLength: 50));
            AlterColumn("dbo.ExternalTenantGroups", "Group", c => c.String(nullable: false, maxLength: 250));
        }
        
        public override void Down()
        {
        }

        string IMigrationMetadata.Id
        {
            get { return "202301251215472_NonOptionalFieldsAsRequired"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(NonOptionalFieldsAsRequired));
    }
}
