/*
 * Builds PostgreSQL DatabaseQuery objects for schema maintenance, migration logging and
 * deleted-entity lookups. Templates hold @-prefixed placeholders; QueryStringBuilder substitutes
 * identifiers and field lists into the text, while the remaining @ names stay in the SQL alongside
 * the values array passed to DatabaseQuery. QuoteTableOrFieldName wraps identifiers in double
 * quotes, which keeps PostgreSQL from folding them to lower case.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Model;

namespace Repository.Core.Database
{
	internal class PgQuerySupport : PgDatabase
	{
		#region Constants

		/// <summary>
		/// Appends '-' and the row ID to the first key field of every row past the first in each
		/// group of equal key values. Example: two rows with key 'A' and IDs 5 and 9 leave one as
		/// 'A' and rename the other to 'A-5' or 'A-9'; row_number has no ORDER BY, so which row
		/// keeps its value is up to the database.
		/// </summary>
		const string QUERY_UPDATE_DUPLICATED_RECORDS = @"UPDATE @tableName 
			SET @firstKeyField = @firstKeyField || '-' || @idField::varchar 
			WHERE ""ID"" IN (SELECT ""ID""
			FROM (SELECT ""ID"", row_number() OVER(PARTITION BY @keyFieldList) rnum
			FROM (SELECT ""ID"", @keyFieldList, ""ModifiedDate""
			FROM @tableName
			WHERE (@keyFieldList) IN (SELECT @keyFieldList FROM @tableName GROUP BY @keyFieldList HAVING COUNT(*)>1)) x) y
			WHERE rnum > 1)";

		const string QUERY_GET_TABLES = @"SELECT table_name FROM information_schema.tables t 
			WHERE table_catalog = 'QSR'
			@MandatoryColumnsCheck
			ORDER BY 1";
		const string QUERY_GET_INDEXES = @"SELECT t.relname as TableName, i.relname as IndexName, a.attname as ColumnName, ix.indisunique as Unique 
			FROM pg_class t, pg_class i, pg_index ix, pg_attribute a
			WHERE t.oid = ix.indrelid and i.oid = ix.indexrelid and a.attrelid = t.oid and a.attnum = ANY(ix.indkey) and t.relkind = 'r'
			AND t.relname = @tableName";

		/// <summary>
		/// Pairs each child column with the parent column at the same position, so a multi-column
		/// foreign key gives one row per column pair.
		/// </summary>
		const string QUERY_GET_FOREIGN_KEYS = @"  SELECT fk.constraint_name, child.table_name child_table, child.column_name child_column, parent.table_name parent_table, parent.column_name parent_column, fk.delete_rule
			FROM information_schema.referential_constraints fk 
			JOIN information_schema.key_column_usage AS child ON fk.constraint_name = child.constraint_name
			JOIN information_schema.key_column_usage AS parent ON fk.unique_constraint_name = parent.constraint_name
			WHERE fk.constraint_schema = 'public'
			AND child.position_in_unique_constraint = parent.ordinal_position";

		const string QUERY_CREATE_INDEXES = @"CREATE @unique INDEX @indexName ON @tableName (@fieldList)";

		const string MIGRATION_LOG_TABLE_NAME = "_migrationlog";

		const string QUERY_CREATE_MIGRATION_LOG_TABLE = @"CREATE TABLE IF NOT EXISTS @MigrationLogTableName (
			MigrationId character varying(150) NOT NULL,
			MigrationStep character varying(50) NOT NULL,
			Status character varying(50) NOT NULL,
			ErrorLog character varying(4000),
			CreatedDate timestamp without time zone NOT NULL,
			ModifiedDate timestamp without time zone,
			CONSTRAINT @MigrationLogTableName_pkey PRIMARY KEY (MigrationId, MigrationStep))";

		const string QUERY_UPDATE_MIGRATION_LOG = @"UPDATE @MigrationLogTableName 
			SET Status = @status, ErrorLog = @ErrorLog, ModifiedDate = now() 
			WHERE MigrationId = @MigrationId AND MigrationStep = @MigrationStep";

		/// <summary>
		/// Inserts only when no row for the same id and step exists, so repeating the call does not
		/// hit the primary key; id and step therefore appear twice in the values array.
		/// </summary>
		const string QUERY_INSERT_MIGRATION_LOG = @"INSERT INTO @MigrationLogTableName (MigrationId, MigrationStep, Status, ErrorLog, CreatedDate)
			SELECT @MigrationId, @MigrationStep, @Status, @ErrorLog, now() 
			WHERE NOT EXISTS (SELECT 1 FROM @MigrationLogTableName WHERE MigrationId = @TargetMigrationId AND MigrationStep = @TargetMigrationStep)";

		const string QUERY_GET_MIGRATION_LOG = @"SELECT Status FROM @MigrationLogTableName
			WHERE MigrationId = @MigrationId AND MigrationStep = @MigrationStep";

		const string QUERY_GET_DELETED_ENTITY_LOG = @"SELECT entityid, entitytype, deletedbyuser, deleteddate, info FROM _deletedentitylog
			WHERE entitytype = @type ";

		/// <summary>
		/// Drops and re-adds the constraint in one ALTER TABLE, changing only its delete rule.
		/// </summary>
		const string QUERY_UPDATE_FOREIGNKEY = @"ALTER TABLE @TableName 
			DROP CONSTRAINT @ConstraintName,
			ADD CONSTRAINT @ConstraintName FOREIGN KEY (@ColumnName) REFERENCES @FTName (@FCName) ON DELETE @DeleteRule";

		#endregion

		#region Fields

		/// <summary>
		/// Columns a table must have to be returned by GetQueryGetTables; their names go into the
		/// SQL as string literals.
		/// </summary>
		static readonly List<string> _entityTableMandatoryColumns = new List<string> { "ID", "Deleted", "CreatedDate", "ModifiedDate", "SyncDate" }; 

		#endregion

		#region Queries

		protected static DatabaseQuery GetQueryGetDuplicatedRecords(string tableName, List<string> keyedFieldList)
		{
			// tableName is inserted as given, so a caller needing a quoted name passes it quoted.
			var fieldList = string.Join(",", keyedFieldList.Select(QuoteTableOrFieldName));
			var queryString = QueryStringBuilder(@"SELECT @keyFieldList FROM @tableName GROUP BY @keyFieldList HAVING COUNT(*) > 1",
				new Tuple<string, string>("tableName", tableName),
				new Tuple<string, string>("keyFieldList", fieldList));
			return new DatabaseQuery(queryString, false);
		}
		
		protected static DatabaseQuery GetQueryUpdateDuplicatedRecords(string tableName, List<string> keyedFieldList)
		{
			var fieldList = string.Join(",", keyedFieldList.Select(QuoteTableOrFieldName));
			var queryString = QueryStringBuilder(QUERY_UPDATE_DUPLICATED_RECORDS,
				new Tuple<string, string>("tableName", QuoteTableOrFieldName(tableName)),
				new Tuple<string, string>("firstKeyField", QuoteTableOrFieldName(keyedFieldList.First())),
				new Tuple<string, string>("idField", QuoteTableOrFieldName("ID")),
				new Tuple<string, string>("keyFieldList", fieldList));
			return new DatabaseQuery(queryString, false);
		}

		protected static DatabaseQuery GetQueryGetTables()
		{
			var mndatoryColumnCheck = string.Empty;
			foreach (var column in _entityTableMandatoryColumns)
			{
				mndatoryColumnCheck += " AND EXISTS (SELECT 1 FROM information_schema.columns " +
											"WHERE table_catalog = t.table_catalog " +
											"AND table_schema = t.table_schema " +
											"AND table_name = t.table_name " +
											"AND column_name = '" + column + "')";
			}
			var queryString = QueryStringBuilder(QUERY_GET_TABLES,
				new Tuple<string, string>("MandatoryColumnsCheck", mndatoryColumnCheck));
			return new DatabaseQuery(queryString, false);
		}

		protected static DatabaseQuery GetQueryGetTableIndexes(string tableName)
		{
			return new DatabaseQuery(QUERY_GET_INDEXES, new object[] { UnquoteTableOrFieldName(tableName) }, false);
		}

		protected static DatabaseQuery GetQueryGetForeignKeys()
		{
			return new DatabaseQuery(QUERY_GET_FOREIGN_KEYS, false);
		}

		protected static DatabaseQuery GetQueryCreateIndex(string tableName, List<string> keyedFieldList, bool unique)
		{
			var fieldList = string.Join(",", keyedFieldList.Select(QuoteTableOrFieldName));
			var queryString = QueryStringBuilder(QUERY_CREATE_INDEXES, 
				new Tuple<string, string>("tableName", QuoteTableOrFieldName(tableName)),
				new Tuple<string, string>("fieldList", fieldList),
				new Tuple<string, string>("unique", unique ? "UNIQUE" : ""),
				new Tuple<string, string>("indexName", "IX_" + tableName.Replace("\"", "") + string.Join("_", keyedFieldList)));
			return new DatabaseQuery(queryString, false);
		}

		protected static DatabaseQuery GetQueryCreateMigrationTable()
		{
			var queryString = QueryStringBuilder(QUERY_CREATE_MIGRATION_LOG_TABLE,
				new Tuple<string, string>("MigrationLogTableName", MIGRATION_LOG_TABLE_NAME));
			return new DatabaseQuery(queryString, false);
		}

		protected static DatabaseQuery GetQueryUpdateMigrationLog(string migrationId, string migrationStep, string status, string errorLog)
		{
			var queryString = QueryStringBuilder(QUERY_UPDATE_MIGRATION_LOG,
				new Tuple<string, string>("MigrationLogTableName", MIGRATION_LOG_TABLE_NAME));
			// Values follow the placeholder order in the template: status, error log, id, step.
			return new DatabaseQuery(queryString, new object[] { status, errorLog, migrationId, migrationStep }, false);
		}

		protected static DatabaseQuery GetQueryInsertMigrationLog(string migrationId, string migrationStep, string status, string errorLog)
		{
			var queryString = QueryStringBuilder(QUERY_INSERT_MIGRATION_LOG,
				new Tuple<string, string>("MigrationLogTableName", MIGRATION_LOG_TABLE_NAME));
			return new DatabaseQuery(queryString, new object[] { migrationId, migrationStep, status, errorLog, migrationId, migrationStep }, false);
		}

		protected static DatabaseQuery GetQueryGetMigrationLog(string migrationId, string migrationStep)
		{
			var queryString = QueryStringBuilder(QUERY_GET_MIGRATION_LOG,
				new Tuple<string, string>("MigrationLogTableName", MIGRATION_LOG_TABLE_NAME));
			return new DatabaseQuery(queryString, new object[] { migrationId, migrationStep }, false);
		}

		protected static DatabaseQuery GetQueryGetDeletedEntityLog(string type, string deletedByUser, DateTime deletedFromDate, int skip, int take, Guid id)
		{
			// type is always the first value; each optional filter appends its condition and its
			// value in the same order, keeping placeholders and values aligned.
			var queryParams = new List<object> { type };
			var queryString = QueryStringBuilder(QUERY_GET_DELETED_ENTITY_LOG);
			if (!string.IsNullOrEmpty(deletedByUser))
			{
				queryString += " AND deletedbyuser = @deletedbyuser";
				queryParams.Add(deletedByUser);
			}
			// default(DateTime) and Guid.Empty mean no filter.
			if (deletedFromDate != default(DateTime))
			{
				queryString += " AND deleteddate >= @deletedfromdate";
				queryParams.Add(deletedFromDate);
			}
			if (id != default(Guid))
			{
				queryString += " AND entityid = @entityid";
				queryParams.Add(id);
			}
			queryString += " ORDER BY deleteddate";
			// Zero or negative skip and take add no OFFSET or LIMIT. Example: skip 20, take 10
			// gives '... ORDER BY deleteddate OFFSET 20 LIMIT 10'.
			if (skip > 0)
			{
				queryString += " OFFSET " + skip;
			} 
			if (take > 0)
			{
				queryString += " LIMIT " + take;
			}
			return new DatabaseQuery(queryString, queryParams.ToArray(), false);
		}

		protected static DatabaseQuery GetQueryUpdateForeignKey(ForeignKeyConstraint foreignKey)
		{
			var queryString = QueryStringBuilder(QUERY_UPDATE_FOREIGNKEY,
				new Tuple<string, string>("TableName", QuoteTableOrFieldName(foreignKey.TableName)),
				new Tuple<string, string>("ConstraintName", QuoteTableOrFieldName(foreignKey.ConstraintName)),
				new Tuple<string, string>("ColumnName", QuoteTableOrFieldName(foreignKey.ColumnName)),
				new Tuple<string, string>("FTName", QuoteTableOrFieldName(foreignKey.ForeignTableName)),
				new Tuple<string, string>("FCName", QuoteTableOrFieldName(foreignKey.ForeignColumnName)),
				new Tuple<string, string>("DeleteRule", foreignKey.DeleteRule));
			return new DatabaseQuery(queryString, false);
		}

		#endregion

		#region Helper methods

		static string QueryStringBuilder(string queryTemplate, params Tuple<string, string>[] replaceParameters)
		{
			var queryString = queryTemplate;
			// Each placeholder is replaced case-insensitively wherever it occurs, in the order
			// given, with no word boundary, so a placeholder name must not be the start of another
			// in the same template.
			replaceParameters.ForEach(p => queryString = Regex.Replace(queryString, "@" + p.Item1, p.Item2, RegexOptions.IgnoreCase));
			return queryString;
		}

		public static string QuoteTableOrFieldName(string name)
		{
			// Adds a quote only on a side that lacks one: Item becomes "Item", and "Item" stays
			// unchanged.
			return (name.StartsWith("\"",  StringComparison.OrdinalIgnoreCase) ? "" : "\"") + name + (name.EndsWith("\"", StringComparison.OrdinalIgnoreCase) ? "" : "\"");
		}

		public static string UnquoteTableOrFieldName(string name)
		{
			// Removes every double quote, including any inside the name.
			return name.Replace("\"", "");
		} 

		#endregion
	}
}
