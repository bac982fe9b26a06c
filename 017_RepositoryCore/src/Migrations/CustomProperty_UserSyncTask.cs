using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CustomProperty_UserSyncTask : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.CustomPropertyValues", "UserSyncTask_ID", c => c.Guid());
            CreateIndex("dbo.CustomPropertyValues", "UserSyncTask_ID");
            AddForeignKey("dbo.CustomPropertyValues", "UserSyncTask_ID", "dbo.UserSyncTasks", "ID");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.CustomPropertyValues", "UserSyncTask_ID", "dbo.UserSyncTasks");
            DropIndex("dbo.CustomPropertyValues", new[] { "UserSyncTask_ID" });
            DropColumn("dbo.CustomPropertyValues", "UserSyncTask_ID");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201502120929070_CustomProperty_UserSyncTask"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(CustomProperty_UserSyncTask));
    }
}
