namespace Repository.Core.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ServiceClusterMigration : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ServiceClusterMigration));
        
        string IMigrationMetadata.Id {
            get { return "201610041329329_ServiceClusterMigration"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
            CreateTable("dbo.ServerNodeConfigurationRoles", c => new {ID = c.Guid(nullable: false), Deleted = c.Boolean(nullable: false), Created = c.DateTime(nullable: false), Updated = c.DateTime(nullable: false), CheckSum = c.DateTime(nullable: false), UpdatedBy = c.String(nullable: false), ServerRole = c.Int(nullable: false), ServerNodeConfiguration_ID = c.Guid()}).PrimaryKey(t => t.ID).ForeignKey("dbo.ServerNodeConfigurations", t => t.ServerNodeConfiguration_ID).Index(t => t.Deleted).Index(t => t.ServerNodeConfiguration_ID);
            
            CreateTable("dbo.ServiceClusters", c => new {ID = c.Guid(nullable: false), Deleted = c.Boolean(nullable: false), Created = c.DateTime(nullable: false), Updated = c.DateTime(nullable: false), CheckSum = c.DateTime(nullable: false), UpdatedBy = c.String(nullable: false), Name = c.String(nullable: false, maxLength: 128)}).PrimaryKey(t => t.ID).Index(t => t.Deleted);
            
            CreateTable("dbo.ServiceClusterSettings", c => new {ID = c.Guid(nullable: false), Deleted = c.Boolean(nullable: false), Created = c.DateTime(nullable: false), Updated = c.DateTime(nullable: false), CheckSum = c.DateTime(nullable: false), DbHost = c.String(nullable: false), DbPort = c.Int(nullable: false), UseFailover = c.Int(nullable: false)}).PrimaryKey(t => t.ID).ForeignKey("dbo.ServiceClusters", t => t.ID).Index(t => t.ID).Index(t => t.Deleted);
            
            CreateTable("dbo.ServiceClusterSettingsDbCredentials", c => new {ID = c.Guid(nullable: false), Deleted = c.Boolean(nullable: false), Created = c.DateTime(nullable: false), Updated = c.DateTime(nullable: false), CheckSum = c.DateTime(nullable: false), Username = c.String(nullable: false), DbName = c.String(maxLength: 128), FailoverServer = c.String()}).PrimaryKey(t => t.ID).ForeignKey("dbo.ServiceClusterSettings", t => t.ID).Index(t => t.ID).Index(t => t.Deleted);
            
            CreateTable("dbo.ServiceClusterSettingsSharedPersistenceProperties", c => new {ID = c.Guid(nullable: false), Deleted = c.Boolean(nullable: false), Created = c.DateTime(nullable: false), Updated = c.DateTime(nullable: false), CheckSum = c.DateTime(nullable: false), Name = c.String(nullable: false), Value = c.String(maxLength: 1023), QvfsPath = c.String(maxLength: 1023), SourcePath = c.String(maxLength: 1023), DestinationPath = c.String(maxLength: 1023), ArchivedHostedAppPath = c.String(maxLength: 1023), QvdPath = c.String(maxLength: 1023), DistributionGroup = c.String(maxLength: 1023), Mode = c.Int(nullable: false), OrderIndex = c.Int(nullable: false)}).PrimaryKey(t => t.ID).ForeignKey("dbo.ServiceClusterSettings", t => t.ID).Index(t => t.ID).Index(t => t.Deleted);
            
            AddColumn("dbo.ServerNodeConfigurations", "ServiceCluster_ID", c => c.Guid());
            CreateIndex("dbo.ServerNodeConfigurations", "ServiceCluster_ID");
            AddForeignKey("dbo.ServerNodeConfigurations", "ServiceCluster_ID", "dbo.ServiceClusters", "ID");
        }
        
        public override void Down() {
            DropForeignKey("dbo.ServiceClusterSettingsSharedPersistenceProperties", "ID", "dbo.ServiceClusterSettings");
            DropForeignKey("dbo.ServiceClusterSettings", "ID", "dbo.ServiceClusters");
            DropForeignKey("dbo.ServiceClusterSettingsDbCredentials", "ID", "dbo.ServiceClusterSettings");
            DropForeignKey("dbo.ServerNodeConfigurations", "ServiceCluster_ID", "dbo.ServiceClusters");
            DropForeignKey("dbo.ServerNodeConfigurationRoles", "ServerNodeConfiguration_ID", "dbo.ServerNodeConfigurations");
            DropIndex("dbo.ServiceClusterSettingsSharedPersistenceProperties", new[] {"Deleted"});
            DropIndex("dbo.ServiceClusterSettingsSharedPersistenceProperties", new[] {"ID"});
            DropIndex("dbo.ServiceClusterSettingsDbCredentials", new[] {"Deleted"});
            DropIndex("dbo.ServiceClusterSettingsDbCredentials", new[] {"ID"});
            DropIndex("dbo.ServiceClusterSettings", new[] {"Deleted"});
            DropIndex("dbo.ServiceClusterSettings", new[] {"ID"});
            DropIndex("dbo.ServiceClusters", new[] {"Deleted"});
            DropIndex("dbo.ServerNodeConfigurationRoles", new[] {"ServerNodeConfiguration_ID"});
            DropIndex("dbo.ServerNodeConfigurationRoles", new[] {"Deleted"});
            DropIndex("dbo.ServerNodeConfigurations", new[] {"ServiceCluster_ID"});
            DropColumn("dbo.ServerNodeConfigurations", "ServiceCluster_ID");
            DropTable("dbo.ServiceClusterSettingsSharedPersistenceProperties");
            DropTable("dbo.ServiceClusterSettingsDbCredentials");
            DropTable("dbo.ServiceClusterSettings");
            DropTable("dbo.ServiceClusters");
            DropTable("dbo.ServerNodeConfigurationRoles");
        }
    }
}
