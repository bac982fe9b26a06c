/*
 * Entity Framework migration that removes the Name column from four service tables and their four
 * matching template tables, and puts it back on rollback. Down re-adds the columns in the reverse
 * of the order Up drops them.
 */
namespace Repository.Core.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RF4ServicesName : DbMigration {
        /// <summary>
        /// Dropping the columns discards whatever names were stored in them, so running Down
        /// afterwards brings back the columns but not their earlier values.
        /// </summary>
        public override void Up() {
            DropColumn("dbo.EngineServices", "Name");
            DropColumn("dbo.ProxyServices", "Name");
            DropColumn("dbo.RepositoryServices", "Name");
            DropColumn("dbo.SchedulerServices", "Name");
            DropColumn("dbo.EngineServiceTemplates", "Name");
            DropColumn("dbo.ProxyServiceTemplates", "Name");
            DropColumn("dbo.RepositoryServiceTemplates", "Name");
            DropColumn("dbo.SchedulerServiceTemplates", "Name");
        }
        
        public override void Down() {
            // Each restored column is a required string of at most 500 characters, the same shape
            // for all eight tables.
            AddColumn("dbo.SchedulerServiceTemplates", "Name", c => c.String(nullable: false, maxLength: 500));
            AddColumn("dbo.RepositoryServiceTemplates", "Name", c => c.String(nullable: false, maxLength: 500));
            AddColumn("dbo.ProxyServiceTemplates", "Name", c => c.String(nullable: false, maxLength: 500));
            AddColumn("dbo.EngineServiceTemplates", "Name", c => c.String(nullable: false, maxLength: 500));
            AddColumn("dbo.SchedulerServices", "Name", c => c.String(nullable: false, maxLength: 500));
            AddColumn("dbo.RepositoryServices", "Name", c => c.String(nullable: false, maxLength: 500));
            AddColumn("dbo.ProxyServices", "Name", c => c.String(nullable: false, maxLength: 500));
            AddColumn("dbo.EngineServices", "Name", c => c.String(nullable: false, maxLength: 500));
        }
    }
}
