/*
 * Adds OIDC connection and claim-name columns to dbo.VirtualProxyConfigs, plus a child table of
 * attribute mapping rows linked to a proxy config by a foreign key. Down reverses Up step by step
 * in the opposite order.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_VirtualProxyConfigs_OidcIntegration : DbMigration
    {
        public override void Up()
        {
            // Each mapping row pairs a required SAML attribute name with a required OIDC attribute
            // name, each capped at 255 characters. VirtualProxyConfig_ID is nullable, so a row can
            // exist without a parent proxy config.
            CreateTable(
                "dbo.VirtualProxyConfigOidcAttributeMapItems",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        ModifiedDate = c.DateTime(nullable: false, precision: 6),
                        AttributeType = c.String(nullable: false),
                        SAMLAttributeName = c.String(nullable: false, maxLength: 255),
                        OidcAttributeName = c.String(nullable: false, maxLength: 255),
                        IsBuiltIn = c.Boolean(nullable: false),
                        VirtualProxyConfig_ID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.VirtualProxyConfigs", t => t.VirtualProxyConfig_ID)
                .Index(t => t.VirtualProxyConfig_ID);
            
            // Every added column is a nullable string, so existing proxy config rows receive null
            // and need no default value. The endpoint URI allows 1024 characters and the other
            // bounded columns allow 255.
            AddColumn("dbo.VirtualProxyConfigs", "OidcConfigurationEndpointUri", c => c.String(maxLength: 1024));
            AddColumn("dbo.VirtualProxyConfigs", "OidcClientId", c => c.String(maxLength: 255));
            // No maxLength is given here, so the secret column has no length cap, unlike its
            // neighbours.
            AddColumn("dbo.VirtualProxyConfigs", "OidcClientSecretString", c => c.String());
            AddColumn("dbo.VirtualProxyConfigs", "OidcRealm", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "OidcAttributeSub", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "OidcAttributeName", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "OidcAttributeGroups", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "OidcAttributeEmail", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "OidcAttributeClientId", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "OidcAttributePicture", c => c.String(maxLength: 255));
            AddColumn("dbo.VirtualProxyConfigs", "OidcScope", c => c.String(maxLength: 255));
        }
        
        public override void Down()
        {
            // The foreign key and index from the child table go first, then the eleven columns
            // added in Up, and then the table itself.
            DropForeignKey("dbo.VirtualProxyConfigOidcAttributeMapItems", "VirtualProxyConfig_ID", "dbo.VirtualProxyConfigs");
            DropIndex("dbo.VirtualProxyConfigOidcAttributeMapItems", new[] { "VirtualProxyConfig_ID" });
            DropColumn("dbo.VirtualProxyConfigs", "OidcScope");
            DropColumn("dbo.VirtualProxyConfigs", "OidcAttributePicture");
            DropColumn("dbo.VirtualProxyConfigs", "OidcAttributeClientId");
            DropColumn("dbo.VirtualProxyConfigs", "OidcAttributeEmail");
            DropColumn("dbo.VirtualProxyConfigs", "OidcAttributeGroups");
            DropColumn("dbo.VirtualProxyConfigs", "OidcAttributeName");
            DropColumn("dbo.VirtualProxyConfigs", "OidcAttributeSub");
            DropColumn("dbo.VirtualProxyConfigs", "OidcRealm");
            DropColumn("dbo.VirtualProxyConfigs", "OidcClientSecretString");
            DropColumn("dbo.VirtualProxyConfigs", "OidcClientId");
            DropColumn("dbo.VirtualProxyConfigs", "OidcConfigurationEndpointUri");
            // Dropping the table last discards every stored attribute mapping row, and a later Up
            // recreates the table empty.
            DropTable("dbo.VirtualProxyConfigOidcAttributeMapItems");
        }
    }
}
