namespace Repository.Core.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class CF_AnalyticConnection_CertificateFilePathNotMandatory : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_AnalyticConnection_CertificateFilePathNotMandatory));
        
        string IMigrationMetadata.Id {
            get { return "201704211215122_CF_AnalyticConnection_CertificateFilePathNotMandatory"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return ((string)(Resources.GetObject("Target"))); }
        }
    }
}
