/*
 * Creates the dbo.MqChangeNotificationRegistrations table on upgrade and drops it on downgrade;
 * the partial designer class supplies the migration's Id and stored model.
 */
using System.Data.Entity.Migrations;

namespace Repository.Core.Migrations
{
    public partial class AE_MqChangeNotificationRegistration : DbMigration
    {
        public override void Up()
        {
            // ID is a non-identity Guid key, so callers must supply it; Topic is the only nullable
            // column, and Channel has no length cap, unlike the 255-character strings.
            CreateTable(
                "dbo.MqChangeNotificationRegistrations",
                c => new
                {
                    ID = c.Guid(nullable: false),
                    Created = c.DateTime(nullable: false, precision: 6),
                    Modified = c.DateTime(nullable: false, precision: 6),
                    Channel = c.String(nullable: false),
                    Topic = c.String(maxLength: 255),
                    Queue = c.String(nullable: false, maxLength: 255),
                    Protocol = c.String(nullable: false, maxLength: 255),
                    HandlerId = c.Int(nullable: false),
                    DomainId = c.Guid(nullable: false),
                    ServiceType = c.String(nullable: false, maxLength: 255),
                })
                .PrimaryKey(t => t.ID);
        }
        
        public override void Down()
        {
            // Dropping the table also discards every stored registration row.
            DropTable("dbo.MqChangeNotificationRegistrations");
        }
    }
}
