namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class CF_Fixed_widget_qros : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_Fixed_widget_qros));
        
        string IMigrationMetadata.Id
        {
            get { return "201603020932126_CF_Fixed_widget_qros"; }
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
