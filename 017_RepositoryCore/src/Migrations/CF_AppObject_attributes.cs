/*
 * Up and Down are both empty, so applying or reverting this migration leaves every table
 * unchanged.
 */
namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class CF_AppObject_attributes : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
