/*
 * Changes the maximum length of the DataConnections connection string column from 500 to 1024
 * characters in Up, and back to 500 in Down.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Utilities;

namespace Repository.Core.Migrations
{
    public partial class CF_DataConnection_Connectionstring : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.DataConnections", "Connectionstring", c => c.String(maxLength: 1024));
        }
        
        public override void Down()
        {
            // Narrowing the column back requires every stored connection string to fit within 500
            // characters.
            AlterColumn("dbo.DataConnections", "Connectionstring", c => c.String(maxLength: 500));
        }
    }
}
