/*
 * Records the progress of named migration steps in a PostgreSQL log table, one row per migration
 * and step pair. Each method substitutes the fixed table name into its SQL template and runs it
 * through the inherited execution helpers. Each returns the PgOperationResult, so the caller
 * decides how to react. The insert, update and read methods need the table created first by
 * ExecuteCreateMigrationLogTable.
 */
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;
using System.Linq;

namespace Repository.Core.Database.QuerySupport
{
	internal class DataIntegrityQuerySupport : PgDatabaseQuerySupport
	{
		private const string MIGRATION_LOG_TABLE_NAME = "_migrationlog";


		/// <summary>
		/// IF NOT EXISTS turns repeated creation into a no-op, and the composite primary key allows
		/// only one status row per migration step.
		/// </summary>
		private const string QUERY_CREATE_MIGRATION_LOG_TABLE = @"
			CREATE TABLE IF NOT EXISTS @MigrationLogTableName (
				MigrationId character varying(150) NOT NULL,
				MigrationStep character varying(50) NOT NULL,
				Status character varying(50) NOT NULL,
				ErrorLog character varying(4000),
				CreatedDate timestamp without time zone NOT NULL,
				ModifiedDate timestamp without time zone,
				CONSTRAINT @MigrationLogTableName_pkey PRIMARY KEY (MigrationId, MigrationStep)
			)
		";

		private const string QUERY_UPDATE_MIGRATION_LOG = @"
			UPDATE @MigrationLogTableName 
			SET Status = :p1, ErrorLog = :p2, ModifiedDate = now() 
			WHERE MigrationId = :p3 AND MigrationStep = :p4
		";

		/// <summary>
		/// The NOT EXISTS guard means a second insert for the same migration and step leaves the
		/// existing row untouched rather than failing on the primary key.
		/// </summary>
		private const string QUERY_INSERT_MIGRATION_LOG = @"
			INSERT INTO @MigrationLogTableName (MigrationId, MigrationStep, Status, ErrorLog, CreatedDate)
			SELECT :p1, :p2, :p3, :p4, now() 
			WHERE NOT EXISTS (
				SELECT 1
				FROM @MigrationLogTableName
				WHERE MigrationId = :p5 AND MigrationStep = :p6
			)
		";

		private const string QUERY_GET_MIGRATION_LOG = @"
			SELECT Status
			FROM @MigrationLogTableName
			WHERE MigrationId = :p1 AND MigrationStep = :p2
		";


		public DataIntegrityQuerySupport(IQSLogManager logManager, IRepositoryDatabaseInformation databaseInformation)
			: base(logManager, databaseInformation)
		{ }


		protected PgOperationResult ExecuteCreateMigrationLogTable()
		{
			var query = DatabaseUtil.Substitute(QUERY_CREATE_MIGRATION_LOG_TABLE, "MigrationLogTableName", MIGRATION_LOG_TABLE_NAME);
			return ExecuteNonQuery(new DatabaseQuery(query));
		}

		/// <summary>
		/// impactedRows comes from the first execution result, or is -1 when there is none; 0 means
		/// no row matched the migration and step.
		/// </summary>
		protected PgOperationResult ExecuteUpdateMigrationLog(string migrationId, string migrationStep, string status, string errorLog, out int impactedRows)
		{
			var query = new DatabaseQuery(DatabaseUtil.Substitute(QUERY_UPDATE_MIGRATION_LOG, "MigrationLogTableName", MIGRATION_LOG_TABLE_NAME),
				new object[] { status, errorLog, migrationId, migrationStep });
			var result = ExecuteNonQuery(query);
			impactedRows = query.ExecutionResultSet.FirstOrDefault()?.ImpactedRows ?? -1;
			return result;
		}

		protected PgOperationResult ExecuteInsertMigrationLog(string migrationId, string migrationStep, string status, string errorLog)
		{
			var query = DatabaseUtil.Substitute(QUERY_INSERT_MIGRATION_LOG, "MigrationLogTableName", MIGRATION_LOG_TABLE_NAME);
			// migrationId and migrationStep are passed twice because the guard subquery binds them
			// again as :p5 and :p6.
			return ExecuteNonQuery(new DatabaseQuery(query, new object[] { migrationId, migrationStep, status, errorLog, migrationId, migrationStep }));
		}

		protected PgOperationResult ExecuteGetMigrationLog(string migrationId, string migrationStep, out string status)
		{
			var query = DatabaseUtil.Substitute(QUERY_GET_MIGRATION_LOG, "MigrationLogTableName", MIGRATION_LOG_TABLE_NAME);
			// status receives the Status column of the first matching row through ReadFirstRow.
			return ReadFirstRow(new DatabaseQuery(query, new object[] { migrationId, migrationStep }), "Status", out status);
		}
	}
}
