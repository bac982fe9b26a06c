using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Repository.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AF_AppObject_Description : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.AppObjects", "Description", c => c.String(maxLength: 512));
        }
        
        public override void Down()
        {
            DropColumn("dbo.AppObjects", "Description");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201503060925018_AF_AppObject_Description"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_AppObject_Description));
    }
}
