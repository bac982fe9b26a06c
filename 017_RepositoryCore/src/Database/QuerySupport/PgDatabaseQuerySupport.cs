/*
 * Base class for the PostgreSQL query helpers. It sets up a logger for the concrete subclass and
 * provides SQL builders for schema maintenance: checking that a table exists, finding and renaming
 * duplicate keys, listing entity tables, indexes and foreign keys, creating indexes and replacing
 * foreign keys. Builders fill @ placeholders in constant templates through DatabaseUtil.Substitute
 * and return DatabaseQuery objects for the caller to execute. ProcessResult maps a
 * PgOperationResult to true or false for expected outcomes, and logs and throws for everything
 * else.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;
using System;
using System.Linq;

namespace Repository.Core.Database.QuerySupport
{
	internal abstract class PgDatabaseQuerySupport : PgDatabase
	{
		/// <summary>
		/// GetQueryGetTables lists only tables that have every one of these columns.
		/// </summary>
		private static readonly string[] _entityTableMandatoryColumns = { "ID", "Deleted", "CreatedDate", "ModifiedDate", "SyncDate" };


		protected IQSLog _log;


		/// <summary>
		/// Matching is case-insensitive because both sides are lower-cased, and the table name is
		/// spliced in as a string literal.
		/// </summary>
		private const string QUERY_TABLE_EXISTS = @"
			SELECT COUNT(relname) FROM pg_class
			WHERE lower(relname) = lower('@tableName')
		";

		/// <summary>
		/// Returns one row per key combination that occurs more than once.
		/// </summary>
		private const string QUERY_GET_DUPLICATED_RECORDS = @"
			SELECT @keyFieldList
			FROM @tableName
			GROUP BY @keyFieldList
			HAVING COUNT(*) > 1
		";

		/// <summary>
		/// Keeps the first row of each duplicated key group and appends "-" plus the row ID to the
		/// first key field of the others, making the keys distinct; the row numbering has no
		/// ordering, so which row is kept is not fixed.
		/// </summary>
		private const string QUERY_UPDATE_DUPLICATED_RECORDS = @"
			UPDATE @tableName 
			SET @firstKeyField = @firstKeyField || '-' || @idField::varchar 
			WHERE ""ID"" IN (
				SELECT ""ID""
				FROM (
					SELECT ""ID"", row_number() OVER(PARTITION BY @keyFieldList) rnum
					FROM (
						SELECT ""ID"", @keyFieldList, ""ModifiedDate""
						FROM @tableName
						WHERE (@keyFieldList) IN (
							SELECT @keyFieldList
							FROM @tableName
							GROUP BY @keyFieldList HAVING COUNT(*) > 1
						)
					) x
				) y
				WHERE rnum > 1
			)
		";

		/// <summary>
		/// The catalog name is fixed in the query, and results come back sorted by table name.
		/// </summary>
		private const string QUERY_GET_TABLES = @"
			SELECT table_name FROM information_schema.tables t 
			WHERE table_catalog = 'QSR'
			@mandatoryColumnsCheck
			ORDER BY 1
		";

		private const string CONDITION_GET_TABLES_MANDATORY_COLUMNS = @"
			AND EXISTS (
				SELECT 1
				FROM information_schema.columns
				WHERE table_catalog = t.table_catalog AND table_schema = t.table_schema AND table_name = t.table_name AND column_name = '@column'
			)
		";

		/// <summary>
		/// Returns one row per indexed column, so a multi-column index appears several times;
		/// relkind 'r' limits the result to ordinary tables.
		/// </summary>
		private const string QUERY_GET_INDEXES = @"
			SELECT t.relname as TableName, i.relname as IndexName, a.attname as ColumnName, ix.indisunique as Unique 
			FROM pg_class t, pg_class i, pg_index ix, pg_attribute a
			WHERE t.oid = ix.indrelid and i.oid = ix.indexrelid and a.attrelid = t.oid and a.attnum = ANY(ix.indkey) and t.relkind = 'r'
			AND t.relname = :p1
		";

		/// <summary>
		/// Pairing position_in_unique_constraint with ordinal_position matches the columns of
		/// multi-column keys one to one. Only constraints in the public schema are returned.
		/// </summary>
		private const string QUERY_GET_FOREIGN_KEYS = @"
			SELECT fk.constraint_name, child.table_name child_table, child.column_name child_column, parent.table_name parent_table, parent.column_name parent_column, fk.delete_rule
			FROM information_schema.referential_constraints fk 
			JOIN information_schema.key_column_usage AS child ON fk.constraint_name = child.constraint_name
			JOIN information_schema.key_column_usage AS parent ON fk.unique_constraint_name = parent.constraint_name
			WHERE fk.constraint_schema = 'public'
			AND child.position_in_unique_constraint = parent.ordinal_position
		";

		private const string QUERY_CREATE_INDEXES = @"
			CREATE @unique INDEX @indexName ON @tableName (@fieldList)
		";

		/// <summary>
		/// Dropping and re-adding in one ALTER TABLE replaces the constraint in a single statement,
		/// for instance to change its delete rule.
		/// </summary>
		private const string QUERY_UPDATE_FOREIGNKEY = @"
			ALTER TABLE @tableName 
			DROP CONSTRAINT @constraintName,
			ADD CONSTRAINT @constraintName FOREIGN KEY (@columnName) REFERENCES @ftName (@fcName) ON DELETE @deleteRule
		";


		protected PgDatabaseQuerySupport(IQSLogManager logManager, IDatabaseInformation databaseInformation)
			: base(databaseInformation)
		{
			// The logger is keyed to the runtime type, so entries name the concrete subclass
			// rather than this base class.
			_log = logManager.GetLogger(Facility.Database, GetType());
		}


		protected PgOperationResult TableExists(string tableName)
		{
			var query = DatabaseUtil.Substitute(QUERY_TABLE_EXISTS, "tableName", tableName);
			return OneExists(new DatabaseQuery(query));
		}

		protected DatabaseQuery GetQueryGetDuplicatedRecords(string tableName, System.Collections.Generic.List<string> keyedFieldList)
		{
			return new DatabaseQuery(
				DatabaseUtil.Substitute(
					DatabaseUtil.Substitute(
						QUERY_GET_DUPLICATED_RECORDS,
						"tableName", tableName),
					"keyFieldList", string.Join(",", keyedFieldList.Select(DatabaseUtil.Quote)))
				);
		}

		/// <summary>
		/// The first key field receives the suffix, so keyedFieldList must be non-empty or First
		/// throws InvalidOperationException.
		/// </summary>
		protected DatabaseQuery GetQueryUpdateDuplicatedRecords(string tableName, System.Collections.Generic.List<string> keyedFieldList)
		{
			return new DatabaseQuery(
				DatabaseUtil.Substitute(
					DatabaseUtil.Substitute(
						DatabaseUtil.Substitute(
							DatabaseUtil.Substitute(
								QUERY_UPDATE_DUPLICATED_RECORDS,
								"tableName", DatabaseUtil.Quote(tableName)),
							"firstKeyField", DatabaseUtil.Quote(keyedFieldList.First())),
						"idField", DatabaseUtil.Quote("ID")),
					"keyFieldList", string.Join(",", keyedFieldList.Select(DatabaseUtil.Quote)))
				);
		}

		protected DatabaseQuery GetQueryGetTables()
		{
			// Aggregate appends one EXISTS condition per mandatory column, five in all, so a table
			// must have all of them to be listed.
			var mandatoryColumnsCheck = _entityTableMandatoryColumns.Aggregate(string.Empty, (query, column) =>
				$"{query} {DatabaseUtil.Substitute(CONDITION_GET_TABLES_MANDATORY_COLUMNS, "column", column)}");
			return new DatabaseQuery(DatabaseUtil.Substitute(QUERY_GET_TABLES, "mandatoryColumnsCheck", mandatoryColumnsCheck));
		}

		protected DatabaseQuery GetQueryGetTableIndexes(string tableName)
		{
			// The name is unquoted because pg_class stores bare relation names, which are compared
			// against :p1.
			return new DatabaseQuery(QUERY_GET_INDEXES, new object[] { DatabaseUtil.Unquote(tableName) });
		}

		protected DatabaseQuery GetQueryGetForeignKeys()
		{
			return new DatabaseQuery(QUERY_GET_FOREIGN_KEYS);
		}

		/// <summary>
		/// The index name is IX_ followed by the unquoted table name and the key fields joined with
		/// underscores, with no separator after the table name. For example, table Orders with keys
		/// Code and Region gives IX_OrdersCode_Region. When unique is false the keyword is simply
		/// left out.
		/// </summary>
		protected DatabaseQuery GetQueryCreateIndex(string tableName, System.Collections.Generic.List<string> keyedFieldList, bool unique)
		{
			return new DatabaseQuery(
				DatabaseUtil.Substitute(
					DatabaseUtil.Substitute(
						DatabaseUtil.Substitute(
							DatabaseUtil.Substitute(
								QUERY_CREATE_INDEXES,
								"tableName", DatabaseUtil.Quote(tableName)),
							"fieldList", string.Join(",", keyedFieldList.Select(DatabaseUtil.Quote))),
						"unique", unique ? "UNIQUE" : string.Empty),
					"indexName", "IX_" + DatabaseUtil.Unquote(tableName) + string.Join("_", keyedFieldList))
				);
		}

		/// <summary>
		/// deleteRule is inserted unquoted because it is an SQL keyword such as CASCADE, not an
		/// identifier; every other name passes through DatabaseUtil.Quote.
		/// </summary>
		protected DatabaseQuery GetQueryUpdateForeignKey(ForeignKeyConstraint foreignKey)
		{
			return new DatabaseQuery(
				DatabaseUtil.Substitute(
					DatabaseUtil.Substitute(
						DatabaseUtil.Substitute(
							DatabaseUtil.Substitute(
								DatabaseUtil.Substitute(
									DatabaseUtil.Substitute(
										QUERY_UPDATE_FOREIGNKEY,
										"tableName", DatabaseUtil.Quote(foreignKey.TableName)),
									"constraintName", DatabaseUtil.Quote(foreignKey.ConstraintName)),
								"columnName", DatabaseUtil.Quote(foreignKey.ColumnName)),
							"ftName", DatabaseUtil.Quote(foreignKey.ForeignTableName)),
						"fcName", DatabaseUtil.Quote(foreignKey.ForeignColumnName)),
					"deleteRule", foreignKey.DeleteRule)
				);
		}

		/// <summary>
		/// Ok and Exists count as success, while Missing and UniqueViolation give an expected
		/// false. A connection error or any other code is logged and thrown as
		/// InvalidOperationException; for the other codes the message names the operation and the
		/// database.
		/// </summary>
		protected bool ProcessResult(string operation, PgOperationResult result)
		{
			switch (result.ErrorCode)
			{
				case PgErrorCode.Ok:
				case PgErrorCode.Exists:
					return true;
				case PgErrorCode.Missing:
				case PgErrorCode.UniqueViolation:
					return false;
				case PgErrorCode.ConnectionError:
					var message = Format.AsInvariant($"Error connecting to Garvovex Sense Database Service: {result.Message}");
					_log.Error(message);

					throw new InvalidOperationException(message, new InvalidOperationException(result.Message));
				default:
					message = Format.AsInvariant($"{operation} for database '{DatabaseInformation.DatabaseName}' failed: {result.Message}");
					_log.Error(message);

					throw new InvalidOperationException(message, new InvalidOperationException(result.Message));
			}
		}
	}
}
