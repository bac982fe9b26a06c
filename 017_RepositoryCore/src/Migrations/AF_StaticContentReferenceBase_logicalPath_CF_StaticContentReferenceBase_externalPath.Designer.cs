using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Utilities;
using System.Resources;

namespace Repository.Core.Migrations
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_StaticContentReferenceBase_logicalPath_CF_StaticContentReferenceBase_externalPath : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_StaticContentReferenceBase_logicalPath_CF_StaticContentReferenceBase_externalPath));
        
        string IMigrationMetadata.Id
        {
            get { return "201410221253399_AF_StaticContentReferenceBase_logicalPath_CF_StaticContentReferenceBase_externalPath"; }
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
