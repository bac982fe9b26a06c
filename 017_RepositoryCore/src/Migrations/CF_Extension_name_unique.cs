namespace Repository.Core.Migrations
{
    #region

    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;

    using global::Repository.Core.Migrations.Data;

    #endregion

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class CF_Extension_name_unique : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CF_Extension_name_unique));

        public override void Up()
        {
            var uniqueifyer = new StringUniqueifyer();
            var migrator = DbDataMigratorFactory.Create<CF_Extension_name_unique>(StandardColumnVersion.v20140826_InitialSchema);
            migrator.Migrate(
                "dbo.Extensions",
                new DataMigration<string>("Name", uniqueifyer.Uniqueify));

            migrator.RunPreMigration();
            AlterColumn("dbo.Extensions", "Name", c => c.String(nullable: false, maxLength: 200));
            CreateIndex("dbo.Extensions", "Name", true);
            migrator.RunPostMigration(this.erm);
        }

        public override void Down()
        {
            DropIndex("dbo.Extensions", new[] { "Name" });
            AlterColumn("dbo.Extensions", "Name", c => c.String(nullable: true, maxLength: 200));
        }

        #region IMigrationMetadata Members

        string IMigrationMetadata.Id
        {
            get { return "201409050856526_CF_Extension_name_unique"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get
            {
                return this.Resources.GetString("Target");
            }
        }

        #endregion

        private void erm(string sql)
        {
            Sql(sql);
        }
    }
}
