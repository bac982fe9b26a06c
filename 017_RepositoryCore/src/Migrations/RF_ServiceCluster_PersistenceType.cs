/*
 * Removes the integer PersistenceType column from ServiceClusterSettings. Down re-adds it as a
 * non-nullable int, but earlier values are not restored.
 */
namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RF_ServiceCluster_PersistenceType : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.ServiceClusterSettings", "PersistenceType");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ServiceClusterSettings", "PersistenceType", c => c.Int(nullable: false));
        }
    }
}
