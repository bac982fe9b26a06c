namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_OdagServiceSettings : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AE_OdagServiceSettings));
        public override void Up()
        {
            CreateTable(
                "dbo.OdagServices",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedByUserName = c.DateTime(nullable: false, precision: 6),
                        LastExecutionMessage = c.String(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .Index(t => t.Deleted);
            
            CreateTable(
                "dbo.OdagServiceSettings",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedByUserName = c.DateTime(nullable: false, precision: 6),
                        Comment = c.String(nullable: false),
                        Enabled = c.Boolean(nullable: false),
                        CheckNewRequestEvery = c.Int(nullable: false),
                        TimeShiftCheckNewRequest = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.OdagServices", t => t.ID)
                .Index(t => t.ID)
                .Index(t => t.Deleted);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.OdagServiceSettings", "ID", "dbo.OdagServices");
            DropIndex("dbo.OdagServiceSettings", new[] { "Deleted" });
            DropIndex("dbo.OdagServiceSettings", new[] { "ID" });
            DropIndex("dbo.OdagServices", new[] { "Deleted" });
            DropTable("dbo.OdagServiceSettings");
            DropTable("dbo.OdagServices");
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201704051506594_AE_OdagServiceSettings"; }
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
