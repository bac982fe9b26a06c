namespace Repository.Core.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class CE_ExecutionResult : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CE_ExecutionResult));
        
        string IMigrationMetadata.Id {
            get { return "201810240710422_CE_ExecutionResult"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
