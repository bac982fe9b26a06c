namespace Repository.Core.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class RF4ServicesName : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RF4ServicesName));
        
        string IMigrationMetadata.Id {
            get { return "201503231000338_RF-4-Services-Name"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
