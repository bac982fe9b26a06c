namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class CF_AppObject_Name : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_AppObject_Name));
        
        string IMigrationMetadata.Id
        {
            get { return "201706211445494_CF_AppObject_Name"; }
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
