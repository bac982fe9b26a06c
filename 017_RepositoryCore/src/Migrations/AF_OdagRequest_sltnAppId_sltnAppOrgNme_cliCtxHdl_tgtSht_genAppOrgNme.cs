namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AF_OdagRequest_sltnAppId_sltnAppOrgNme_cliCtxHdl_tgtSht_genAppOrgNme : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.OdagRequests", "SelectionAppId", c => c.String(maxLength: 60, defaultValue: ""));
            AddColumn("dbo.OdagRequests", "SelectionAppOrigName", c => c.String(maxLength: 255, defaultValue: ""));
            AddColumn("dbo.OdagRequests", "ClientContextHandle", c => c.String(maxLength: 255, defaultValue: ""));
            AddColumn("dbo.OdagRequests", "TargetSheet", c => c.String(maxLength: 255, defaultValue: ""));
            AddColumn("dbo.OdagRequests", "GeneratedAppOrigName", c => c.String(maxLength: 255, defaultValue: ""));
        }
        
        public override void Down()
        {
            DropColumn("dbo.OdagRequests", "GeneratedAppOrigName");
            DropColumn("dbo.OdagRequests", "TargetSheet");
            DropColumn("dbo.OdagRequests", "ClientContextHandle");
            DropColumn("dbo.OdagRequests", "SelectionAppOrigName");
            DropColumn("dbo.OdagRequests", "SelectionAppId");
        }
    }
}
