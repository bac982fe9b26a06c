namespace Repository.Core.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AE_MqChangeNotificationRegistration : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AE_MqChangeNotificationRegistration));
        
        string IMigrationMetadata.Id {
            get { return "201805090631214_AE_MqChangeNotificationRegistration"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
