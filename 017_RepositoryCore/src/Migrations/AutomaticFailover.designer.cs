namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AutomaticFailover : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AutomaticFailover));
        
        string IMigrationMetadata.Id
        {
            get { return "201702010930559_AutomaticFailover"; }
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
