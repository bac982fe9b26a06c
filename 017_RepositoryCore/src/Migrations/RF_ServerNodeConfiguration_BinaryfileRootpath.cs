namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class RF_ServerNodeConfiguration_BinaryfileRootpath : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RF_ServerNodeConfiguration_BinaryfileRootpath));

        string IMigrationMetadata.Id
        {
            get { return "201501221229574_RF_ServerNodeConfiguration_BinaryfileRootpath"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            DropColumn("dbo.ServerNodeConfigurations", "BinaryfileRootpath");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ServerNodeConfigurations", "BinaryfileRootpath", c => c.String(maxLength: 255));
        }
    }
}
