namespace Repository.Core.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class InitialSchema : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata {
        
        public override void Up() {
            this.CreateTable("Analytics.DeletedObect", (c) => new {
                    ID = c.Guid(nullable: false),
                    Name = c.String(maxLength: 500),
                    ObjectType = c.Boolean(nullable: false),
                    ReloadTime = c.DateTime(nullable: false),
                    UpdatedDate = c.DateTime(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    AppID = c.String(),
                    StreamID = c.Guid(),
                });
            this.CreateTable("Analytics.Event", (c) => new {
                    ID = c.Guid(nullable: false),
                    EntityType = c.Int(nullable: false),
                    NotifyEvent = c.Boolean(nullable: false),
                    SyncState = c.Int(nullable: false),
                    SyncOperationCount = c.Int(nullable: false),
                    PrivacyMasked = c.Boolean(nullable: false),
                    PopulateBatchSize = c.Int(nullable: false),
                    UserID = c.String(maxLength: 256),
                    RetentionCount = c.Int(nullable: false),
                    BackupDays = c.Int(nullable: false),
                    RetentionDays = c.Int(nullable: false),
                    IsRiskyAction = c.Boolean(nullable: false),
                    CollectionMode = c.Int(nullable: false),
                    MaxSessionUnitLimit = c.Int(nullable: false),
                    EventAction = c.String(),
                    EventData = c.String(),
                    NotifyEmail = c.Boolean(nullable: false),
                    Time = c.DateTime(nullable: false),
                    UpdatedDate = c.DateTime(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    EntityAdditionalName = c.String(),
                });
            this.CreateTable("Analytics.UserSyncSettings", (c) => new {
                    ID = c.Guid(nullable: false),
                    InactiveDays = c.Int(nullable: false),
                    LostDays = c.Int(nullable: false),
                    RevokeDays = c.Int(nullable: false),
                    LockoutDays = c.Int(nullable: false),
                    IsAllowFailedLoginLockout = c.Boolean(nullable: false),
                    LastSyncDate = c.DateTime(nullable: false),
                    CreatedDate = c.DateTime(nullable: false),
                    UpdatedDate = c.DateTime(nullable: false),
                    ProfileSearchClarification = c.String(),
                });
        }
    }
}
