/*
 * Adds three required integer verbosity columns (audit activity, audit security and service) to
 * eight settings tables and their template tables, 24 columns in all, and removes them on
 * rollback. Entity Framework calls Up when migrating forward past this step and Down when
 * migrating back below it. The other half of this partial class supplies the migration Id and the
 * model snapshot that the migrator uses to order and record this step.
 */
namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AF_ServiceSettingsLogVerbosity_logVerbosityAuditActivity_logVerbosityAuditSecurity_logVerbosityService : DbMigration
    {
        /// <summary>
        /// Each table gets the same three int columns, all declared nullable: false. No default
        /// value is given here, so the value that existing rows receive comes from the provider's
        /// SQL generation, not from this code.
        /// </summary>
        public override void Up()
        {
            // These three tables (proxy, repository and scheduler verbosities) name their columns
            // with the LogVerbosity prefix first, for example LogVerbosityAuditActivity.
            AddColumn("dbo.ProxyServiceSettingsLogVerbosities", "LogVerbosityAuditActivity", c => c.Int(nullable: false));
            AddColumn("dbo.ProxyServiceSettingsLogVerbosities", "LogVerbosityAuditSecurity", c => c.Int(nullable: false));
            AddColumn("dbo.ProxyServiceSettingsLogVerbosities", "LogVerbosityService", c => c.Int(nullable: false));
            AddColumn("dbo.RepositoryServiceSettingsLogVerbosities", "LogVerbosityAuditActivity", c => c.Int(nullable: false));
            AddColumn("dbo.RepositoryServiceSettingsLogVerbosities", "LogVerbosityAuditSecurity", c => c.Int(nullable: false));
            AddColumn("dbo.RepositoryServiceSettingsLogVerbosities", "LogVerbosityService", c => c.Int(nullable: false));
            AddColumn("dbo.SchedulerServiceSettingsLogVerbosities", "LogVerbosityAuditActivity", c => c.Int(nullable: false));
            AddColumn("dbo.SchedulerServiceSettingsLogVerbosities", "LogVerbosityAuditSecurity", c => c.Int(nullable: false));
            AddColumn("dbo.SchedulerServiceSettingsLogVerbosities", "LogVerbosityService", c => c.Int(nullable: false));
            // The engine settings and engine template tables use the reverse naming, such as
            // AuditActivityLogVerbosity. Code or SQL that reads these columns across tables must
            // use each table's own spelling.
            AddColumn("dbo.EngineServiceSettings", "AuditActivityLogVerbosity", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettings", "AuditSecurityLogVerbosity", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettings", "ServiceLogVerbosity", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "AuditActivityLogVerbosity", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "AuditSecurityLogVerbosity", c => c.Int(nullable: false));
            AddColumn("dbo.EngineServiceSettingsTemplates", "ServiceLogVerbosity", c => c.Int(nullable: false));
            // The template tables mirror the live settings tables column for column, so a template
            // row can carry the same three verbosity values as a settings row.
            AddColumn("dbo.ProxyServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditActivity", c => c.Int(nullable: false));
            AddColumn("dbo.ProxyServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditSecurity", c => c.Int(nullable: false));
            AddColumn("dbo.ProxyServiceSettingsLogVerbosityTemplates", "LogVerbosityService", c => c.Int(nullable: false));
            AddColumn("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditActivity", c => c.Int(nullable: false));
            AddColumn("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditSecurity", c => c.Int(nullable: false));
            AddColumn("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "LogVerbosityService", c => c.Int(nullable: false));
            AddColumn("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditActivity", c => c.Int(nullable: false));
            AddColumn("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditSecurity", c => c.Int(nullable: false));
            AddColumn("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "LogVerbosityService", c => c.Int(nullable: false));
        }
        
        /// <summary>
        /// Drops exactly the 24 columns that Up adds, in the reverse order, so rolling back returns
        /// each table to its earlier shape. Any verbosity values stored in these columns are lost
        /// on rollback.
        /// </summary>
        public override void Down()
        {
            // The scheduler, repository and proxy template tables are handled first, the reverse
            // of their position at the end of Up.
            DropColumn("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "LogVerbosityService");
            DropColumn("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditSecurity");
            DropColumn("dbo.SchedulerServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditActivity");
            DropColumn("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "LogVerbosityService");
            DropColumn("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditSecurity");
            DropColumn("dbo.RepositoryServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditActivity");
            DropColumn("dbo.ProxyServiceSettingsLogVerbosityTemplates", "LogVerbosityService");
            DropColumn("dbo.ProxyServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditSecurity");
            DropColumn("dbo.ProxyServiceSettingsLogVerbosityTemplates", "LogVerbosityAuditActivity");
            DropColumn("dbo.EngineServiceSettingsTemplates", "ServiceLogVerbosity");
            DropColumn("dbo.EngineServiceSettingsTemplates", "AuditSecurityLogVerbosity");
            DropColumn("dbo.EngineServiceSettingsTemplates", "AuditActivityLogVerbosity");
            // The engine table names its columns differently, so each drop must use the
            // AuditActivityLogVerbosity-style names. The LogVerbosity-prefixed names would not
            // match here.
            DropColumn("dbo.EngineServiceSettings", "ServiceLogVerbosity");
            DropColumn("dbo.EngineServiceSettings", "AuditSecurityLogVerbosity");
            DropColumn("dbo.EngineServiceSettings", "AuditActivityLogVerbosity");
            // The three live verbosity tables come last, reversing the first nine additions in Up.
            DropColumn("dbo.SchedulerServiceSettingsLogVerbosities", "LogVerbosityService");
            DropColumn("dbo.SchedulerServiceSettingsLogVerbosities", "LogVerbosityAuditSecurity");
            DropColumn("dbo.SchedulerServiceSettingsLogVerbosities", "LogVerbosityAuditActivity");
            DropColumn("dbo.RepositoryServiceSettingsLogVerbosities", "LogVerbosityService");
            DropColumn("dbo.RepositoryServiceSettingsLogVerbosities", "LogVerbosityAuditSecurity");
            DropColumn("dbo.RepositoryServiceSettingsLogVerbosities", "LogVerbosityAuditActivity");
            DropColumn("dbo.ProxyServiceSettingsLogVerbosities", "LogVerbosityService");
            DropColumn("dbo.ProxyServiceSettingsLogVerbosities", "LogVerbosityAuditSecurity");
            DropColumn("dbo.ProxyServiceSettingsLogVerbosities", "LogVerbosityAuditActivity");
        }
    }
}
