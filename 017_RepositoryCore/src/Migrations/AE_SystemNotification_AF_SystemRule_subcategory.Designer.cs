namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Infrastructure.Annotations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AE_SystemNotification_AF_SystemRule_subcategory : IMigrationMetadata
    {
        string IMigrationMetadata.Id
        {
            get { return "201903041337067_AE_SystemNotification_AF_SystemRule_subcategory"; }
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
