namespace Repository.Core.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AE_ServerNodeHeartbeat : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_ServerNodeHeartbeat));
        
        string IMigrationMetadata.Id {
            get { return "201704210931064_AE_ServerNodeHeartbeat"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return ((string)(Resources.GetObject("Target"))); }
        }
    }
}
