namespace Repository.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AF_OdagRequest_sltnAppId_sltnAppOrgNme_cliCtxHdl_tgtSht_genAppOrgNme : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AF_OdagRequest_sltnAppId_sltnAppOrgNme_cliCtxHdl_tgtSht_genAppOrgNme));
        
        string IMigrationMetadata.Id
        {
            get { return "201611151452452_AF_OdagRequest_sltnAppId_sltnAppOrgNme_cliCtxHdl_tgtSht_genAppOrgNme"; }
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
