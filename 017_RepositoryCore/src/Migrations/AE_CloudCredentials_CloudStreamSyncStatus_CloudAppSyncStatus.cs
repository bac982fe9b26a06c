namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_CloudCredentials_CloudStreamSyncStatus_CloudAppSyncStatus : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AE_CloudCredentials_CloudStreamSyncStatus_CloudAppSyncStatus));

        public override void Up()
        {
            CreateTable(
                "dbo.CloudCredentials",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false, precision: 7),
                        ModifiedByProfile_ID = c.Guid(),
                        CreatedDate = c.DateTime(nullable: false, precision: 7),
                        CreatedByProfile_ID = c.Guid(),
                        Name = c.String(nullable: false, maxLength: 255),
                        CloudCredentialsId = c.String(nullable: false, maxLength: 511),
                        CloudCredentialsSecret = c.String(maxLength: 511),
                        CloudStreamFolderName = c.String(maxLength: 511),
                        CloudAppFolderName = c.String(nullable: false),
                        WaitForTaskCompletion = c.Boolean(nullable: false),
                        DistributionInterval = c.Int(nullable: false),
                        SyncStatus = c.Int(nullable: false),
                        TaskExecutionStatus = c.Int(nullable: false),
                        StatusMessage = c.String(maxLength: 511),
                        LastExecutionTime = c.DateTime(nullable: false, precision: 7),
                        NextExecutionTime = c.DateTime(nullable: false, precision: 7),
                        ExecutionResult_ID = c.Guid(),
                        Owner_ID = c.Guid(nullable: false),
                        Stream_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Users", t => t.Owner_ID)
                .ForeignKey("dbo.Streams", t => t.Stream_ID)
                .Index(t => t.Deleted)
                .Index(t => t.Owner_ID)
                .Index(t => t.Stream_ID);
            
            CreateTable(
                "dbo.CloudAppSyncStatus",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false, precision: 7),
                        ModifiedByProfile_ID = c.Guid(),
                        CreatedDate = c.DateTime(nullable: false, precision: 7),
                        CreatedByProfile_ID = c.Guid(),
                        Status = c.String(nullable: false),
                        DateLastSync = c.Int(nullable: false),
                        TimeLastSync = c.DateTime(nullable: false, precision: 7),
                        LastAttemptedToSync = c.DateTime(nullable: false, precision: 7),
                        App_ID = c.Guid(nullable: false),
                        CloudCredentials_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Apps", t => t.App_ID)
                .ForeignKey("dbo.CloudCredentials", t => t.CloudCredentials_ID)
                .Index(t => t.Deleted)
                .Index(t => t.App_ID)
                .Index(t => t.CloudCredentials_ID);
            
            CreateTable(
                "dbo.CloudStreamSyncStatus",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false, precision: 7),
                        ModifiedByProfile_ID = c.Guid(),
                        CreatedDate = c.DateTime(nullable: false, precision: 7),
                        CreatedByProfile_ID = c.Guid(),
                        Status = c.String(nullable: false),
                        DateLastSync = c.Int(nullable: false),
                        TimeLastSync = c.DateTime(nullable: false, precision: 7),
                        LastAttemptedToSync = c.DateTime(nullable: false, precision: 7),
                        CloudCredentials_ID = c.Guid(nullable: false),
                        Stream_ID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.CloudCredentials", t => t.CloudCredentials_ID)
                .ForeignKey("dbo.Streams", t => t.Stream_ID)
                .Index(t => t.Deleted)
                .Index(t => t.CloudCredentials_ID)
                .Index(t => t.Stream_ID);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.CloudCredentials", "Stream_ID", "dbo.Streams");
            DropForeignKey("dbo.CloudCredentials", "Owner_ID", "dbo.Users");
            DropForeignKey("dbo.CloudStreamSyncStatus", "Stream_ID", "dbo.Streams");
            DropForeignKey("dbo.CloudStreamSyncStatus", "CloudCredentials_ID", "dbo.CloudCredentials");
            DropForeignKey("dbo.CloudAppSyncStatus", "CloudCredentials_ID", "dbo.CloudCredentials");
            DropForeignKey("dbo.CloudAppSyncStatus", "App_ID", "dbo.Apps");
            DropIndex("dbo.CloudStreamSyncStatus", new[] { "Stream_ID" });
            DropIndex("dbo.CloudStreamSyncStatus", new[] { "CloudCredentials_ID" });
            DropIndex("dbo.CloudStreamSyncStatus", new[] { "Deleted" });
            DropIndex("dbo.CloudAppSyncStatus", new[] { "CloudCredentials_ID" });
            DropIndex("dbo.CloudAppSyncStatus", new[] { "App_ID" });
            DropIndex("dbo.CloudAppSyncStatus", new[] { "Deleted" });
            DropIndex("dbo.CloudCredentials", new[] { "Stream_ID" });
            DropIndex("dbo.CloudCredentials", new[] { "Owner_ID" });
            DropIndex("dbo.CloudCredentials", new[] { "Deleted" });
            DropTable("dbo.CloudStreamSyncStatus");
            DropTable("dbo.CloudAppSyncStatus");
            DropTable("dbo.CloudCredentials");
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201605030900354_AE_CloudCredentials_CloudStreamSyncStatus_CloudAppSyncStatus"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
