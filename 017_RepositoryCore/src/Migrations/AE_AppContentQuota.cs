/*
 * Entity Framework migration that adds a table of content quotas, keyed by user directory, and an
 * optional link to it from custom property values. Up creates the table before the column and
 * foreign key that point at it. Down undoes these steps in reverse order.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AE_AppContentQuota : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.AppContentQuotas",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        ModifiedByUserName = c.DateTime(nullable: false),
                        UserDirectory = c.String(nullable: false),
                        AppContentQuotaAllowed = c.Long(nullable: false),
                        AppContentQuotaAllocated = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .Index(t => t.Deleted);
            
            // The column is a nullable Guid, so existing rows stay valid with no quota linked.
            AddColumn("dbo.CustomPropertyValues", "AppContentQuota_ID", c => c.Guid());
            CreateIndex("dbo.CustomPropertyValues", "AppContentQuota_ID");
            AddForeignKey("dbo.CustomPropertyValues", "AppContentQuota_ID", "dbo.AppContentQuotas", "ID");
        }
        
        public override void Down()
        {
            // The foreign key is dropped first, since neither the referenced table nor the indexed
            // column can be dropped while it exists.
            DropForeignKey("dbo.CustomPropertyValues", "AppContentQuota_ID", "dbo.AppContentQuotas");
            DropIndex("dbo.AppContentQuotas", new[] { "Deleted" });
            DropIndex("dbo.CustomPropertyValues", new[] { "AppContentQuota_ID" });
            DropColumn("dbo.CustomPropertyValues", "AppContentQuota_ID");
            DropTable("dbo.AppContentQuotas");
        }
    }
}
