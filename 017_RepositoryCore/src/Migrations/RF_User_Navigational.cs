namespace Repository.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class RF_User_Navigational : DbMigration
    {
        public override void Up()
        {
            DropPrimaryKey("dbo.TagAppObjects");
            RenameTable(name: "dbo.TagAppObjects", newName: "AppObjectTags");
            AddPrimaryKey("dbo.AppObjectTags", new[] { "AppObject_ID", "Tag_ID" });
        }
        
        public override void Down()
        {
            DropPrimaryKey("dbo.AppObjectTags");
            RenameTable(name: "dbo.AppObjectTags", newName: "TagAppObjects");
            AddPrimaryKey("dbo.TagAppObjects", new[] { "Tag_ID", "AppObject_ID" });
        }
    }
}
