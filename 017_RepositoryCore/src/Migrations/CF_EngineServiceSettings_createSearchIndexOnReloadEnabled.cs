/*
 * Switches the stored value and the column default of CreateSearchIndexOnReloadEnabled in
 * EngineServiceSettings: Up writes true and makes true the default, and Down writes false and
 * restores false. Each direction builds a data migrator, registers the value to write, runs its
 * pre-migration step, alters the column, and then passes the post-migration SQL to Sql.
 */
namespace Repository.Core.Migrations
{
    using Data;
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CF_EngineServiceSettings_createSearchIndexOnReloadEnabled : DbMigration
    {
        public override void Up()
        {
            var migrator = DbDataMigratorFactory.Create<CF_EngineServiceSettings_createSearchIndexOnReloadEnabled>();
            // The value function ignores its input and always yields true, whatever the row held
            // before.
            migrator.Migrate("EngineServiceSettings", 
                             new DataMigration<bool>("CreateSearchIndexOnReloadEnabled", "CreateSearchIndexOnReloadEnabled", x => true)
                             );
            migrator.RunPreMigration();
            
            AlterColumn("dbo.EngineServiceSettings", "CreateSearchIndexOnReloadEnabled", c => c.Boolean(defaultValue: true));
            
            migrator.RunPostMigration(sql => Sql(sql));
        }
        
        public override void Down()
        {
            var migrator = DbDataMigratorFactory.Create<CF_EngineServiceSettings_createSearchIndexOnReloadEnabled>();
            migrator.Migrate("EngineServiceSettings", 
                             new DataMigration<bool>("CreateSearchIndexOnReloadEnabled", "CreateSearchIndexOnReloadEnabled", x => false)
                             );
            migrator.RunPreMigration();
            
            AlterColumn("dbo.EngineServiceSettings", "CreateSearchIndexOnReloadEnabled", c => c.Boolean(defaultValue: false));
            
            migrator.RunPostMigration(sql => Sql(sql));
        }
    }
}
