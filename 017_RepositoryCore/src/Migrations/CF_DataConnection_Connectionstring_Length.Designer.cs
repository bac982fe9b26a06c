namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CF_DataConnection_Connectionstring_Length : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_DataConnection_Connectionstring_Length));
        
        public override void Up()
        {
            AlterColumn("dbo.DataConnections", "Connectionstring", c => c.String(maxLength: 4096));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.DataConnections", "Connectionstring", c => c.String(nullable: false, maxLength: 1024));
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201610140827270_CF_DataConnection_Connectionstring_Length"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
