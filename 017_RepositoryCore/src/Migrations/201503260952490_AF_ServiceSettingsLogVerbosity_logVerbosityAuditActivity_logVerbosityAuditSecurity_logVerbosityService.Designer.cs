namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_ServiceSettingsLogVerbosity_logVerbosityAuditActivity_logVerbosityAuditSecurity_logVerbosityService : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_ServiceSettingsLogVerbosity_logVerbosityAuditActivity_logVerbosityAuditSecurity_logVerbosityService));
        
        string IMigrationMetadata.Id
        {
            get { return "201503260952490_AF_ServiceSettingsLogVerbosity_logVerbosityAuditActivity_logVerbosityAuditSecurity_logVerbosityService"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
