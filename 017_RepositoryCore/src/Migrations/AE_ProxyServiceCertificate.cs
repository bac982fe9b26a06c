namespace Repository.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AE_ProxyServiceCertificate : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ProxyServiceCertificates",
                c => new
                    {
                        ID = c.Guid(nullable: false, identity: true),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        DeletedDate = c.DateTime(nullable: false),
                        CreatedByUser = c.String(nullable: false, maxLength: 255),
                        ModifiedByUser = c.String(nullable: false, maxLength: 255),
                        ProxyService_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.ProxyServices", t => t.ProxyService_ID)
                .Index(t => t.Deleted)
                .Index(t => t.ProxyService_ID);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ProxyServiceCertificates", "ProxyService_ID", "dbo.ProxyServices");
            DropIndex("dbo.ProxyServiceCertificates", new[] { "ProxyService_ID" });
            DropIndex("dbo.ProxyServiceCertificates", new[] { "Deleted" });
            DropTable("dbo.ProxyServiceCertificates");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201509281259237_AE_ProxyServiceCertificate"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_ProxyServiceCertificate));
    }
}
