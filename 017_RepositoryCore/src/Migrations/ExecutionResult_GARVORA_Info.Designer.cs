namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class ExecutionResult_GARVORA_Info : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ExecutionResult_GARVORA_Info));
        
        string IMigrationMetadata.Id
        {
            get { return "201502091258053_ExecutionResult_GARVORA_Info"; }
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
