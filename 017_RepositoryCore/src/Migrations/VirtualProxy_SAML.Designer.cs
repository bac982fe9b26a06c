namespace Repository.Core.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class VirtualProxy_SAML : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(VirtualProxy_SAML));
        
        string IMigrationMetadata.Id {
            get { return "201503301401323_VirtualProxy_SAML"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
