namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AF_DataConnection_architecture : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.DataConnections", "Architecture", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.DataConnections", "Architecture");
        }

        string IMigrationMetadata.Id
        {
            get { return "201501221224577_AF_DataConnection_architecture"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_DataConnection_architecture));
    }
}
