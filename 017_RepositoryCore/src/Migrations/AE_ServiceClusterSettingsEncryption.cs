/*
 * Adds a one-to-one encryption settings table for service clusters and fills it from
 * ServiceClusterSettings rows. Up registers how each new column is filled, runs the migrator's pre
 * step, creates the table, then runs the post step. Down drops the table.
 */
namespace Repository.Core.Migrations
{
	using System;
	using System.Data.Entity.Infrastructure.Annotations;
	using System.Data.Entity.ModelConfiguration.Conventions;
	using System.Data.Entity.Migrations;
	using System.Data.Entity.Migrations.Infrastructure;
	using System.Data.Entity.Migrations.Model;

	using global::Repository.Core.Migrations.Data;

	public partial class AE_ServiceClusterSettingsEncryption : DbMigration
	{
		public override void Up()
		{
			var migrator = DbDataMigratorFactory.Create<AE_ServiceClusterSettingsEncryption>();
			// ID, both dates and ModifiedByUserName are copied unchanged; the three encryption
			// columns are computed from ID, so every existing cluster starts with both flags false
			// and an empty thumbprint.
			migrator.Migrate("ServiceClusterSettings", "ServiceClusterSettingsEncryptions", true,
				new DataMigration<Guid>("ID", (id) => id),
				new DataMigration<DateTime>("CreatedDate", (createdDate) => createdDate),
				new DataMigration<DateTime>("ModifiedDate", (modifiedDate) => modifiedDate),
				new DataMigration<string>("ModifiedByUserName", (modifiedByUserName) => modifiedByUserName),
				new DataMigration<Guid, bool>("ID", "EnableEncryptQvf", (id) => false),
				new DataMigration<Guid, bool>("ID", "EnableEncryptQvd", (id) => false),
				new DataMigration<Guid, string>("ID", "EncryptionKeyThumbprint", (id) => string.Empty)
			);
			// The pre step runs before CreateTable and the post step after it, so the two bracket
			// the table creation.
			migrator.RunPreMigration();

			// ID is both the primary key and a foreign key to ServiceClusterSettings, which makes
			// the link one-to-one.
			CreateTable(
				"dbo.ServiceClusterSettingsEncryptions",
				c => new
					{
						ID = c.Guid(nullable: false),
						CreatedDate = c.DateTime(nullable: false, precision: 6),
						ModifiedDate = c.DateTime(nullable: false, precision: 6),
						ModifiedByUserName = c.String(nullable: false),
						EnableEncryptQvf = c.Boolean(nullable: false),
						EnableEncryptQvd = c.Boolean(nullable: false),
						EncryptionKeyThumbprint = c.String(maxLength: 256),
					})
				.PrimaryKey(t => t.ID)
				.ForeignKey("dbo.ServiceClusterSettings", t => t.ID)
				.Index(t => t.ID);
			
			// Each SQL string the migrator produces is added to this migration through Sql.
			migrator.RunPostMigration(sql => Sql(sql));
		}
		
		public override void Down()
		{
			DropForeignKey("dbo.ServiceClusterSettingsEncryptions", "ID", "dbo.ServiceClusterSettings");
			DropIndex("dbo.ServiceClusterSettingsEncryptions", new[] { "ID" });
			DropTable("dbo.ServiceClusterSettingsEncryptions");
		}
	}
}
