/*
 * Up drops the dbo.LocalConfigs table with all its rows; Down recreates only its schema, so
 * rolling back yields an empty table.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class RE_LocalConfig : DbMigration
    {
        public override void Up()
        {
            DropTable("dbo.LocalConfigs");
        }
        
        public override void Down()
        {
            // ID is a non-identity Guid key with no default, so every insert must supply it; all
            // other columns are NOT NULL with fixed length limits.
            CreateTable(
                "dbo.LocalConfigs",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false, precision: 6),
                        CreatedDate = c.DateTime(nullable: false, precision: 6),
                        Revision = c.String(nullable: false, maxLength: 255),
                        Name = c.String(nullable: false, maxLength: 255),
                        Description = c.String(nullable: false, maxLength: 1024),
                        Value = c.String(nullable: false, maxLength: 255),
                    })
                .PrimaryKey(t => t.ID);
            
        }
    }
}
