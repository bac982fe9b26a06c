namespace Repository.Core.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_AccessType_DeletedUser : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_AccessType_DeletedUser));
        
        string IMigrationMetadata.Id {
            get { return "201704270952136_AF_AccessType_DeletedUser"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return ((string)(Resources.GetObject("Target"))); }
        }
    }
}
