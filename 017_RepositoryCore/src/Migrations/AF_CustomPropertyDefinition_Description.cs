/*
 * Schema migration that adds a Description column to CustomPropertyDefinitions and removes it
 * again on rollback.
 */
namespace Repository.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AF_CustomPropertyDefinition_Description : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CustomPropertyDefinitions", "Description", c => c.String(maxLength: 512));
        }
        
        public override void Down()
        {
            // Dropping the column loses any descriptions already stored in it.
            DropColumn("dbo.CustomPropertyDefinitions", "Description");
        }
    }
}
