/*
 * Gives a subclass protected helpers around SQL for a PostgreSQL lock table. Each helper calls
 * DatabaseUtil.Substitute with the placeholder name tableName and the value _locktable, then runs
 * the statement with positional parameters and returns the base class's PgOperationResult. Each
 * row holds a lock name, the node that took it and an inactive flag. With these helpers a subclass
 * can create the table, take a lock, read which node holds it, mark it inactive and delete rows.
 */
using System;
using System.Globalization;
using Devart.Data.PostgreSql;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;

namespace Repository.Core.Database.QuerySupport
{
	internal class StartupLockQuerySupport : PgDatabaseQuerySupport
	{
		private const string QUERY_ACTIVE_LOCK_EXISTS_FOR_NODE = @"
			SELECT COUNT(id)
			FROM @tableName
			WHERE name = :p1 AND node = :p2 AND inactive = 'false'
		";
		private const string QUERY_INACTIVE_LOCK_EXISTS = @"
			SELECT COUNT(id)
			FROM @tableName
			WHERE name = :p1 AND inactive = 'true'
		";

		/// <summary>
		/// Name is UNIQUE, so inserting a second row with the same lock name is rejected by the
		/// database while a row for it exists, whatever node it names.
		/// </summary>
		private const string QUERY_CREATE_LOCK_TABLE = @"
			CREATE TABLE @tableName (
				ID uuid NOT NULL,
				Name character varying(200) NOT NULL UNIQUE,
				Node character varying(200) NOT NULL,
				Inactive BOOLEAN DEFAULT FALSE,
				CreatedDate timestamp without time zone NOT NULL,
				CONSTRAINT @tableName_pkey PRIMARY KEY (ID)
			)
		";

		/// <summary>
		/// Inactive is not in the column list, so a new lock starts as false through the column
		/// default.
		/// </summary>
		private const string QUERY_TAKE_LOCK = @"
			INSERT INTO @tableName (ID, Name, Node, CreatedDate)
			VALUES(:p1, :p2, :p3, :p4)
		";

		private const string QUERY_INACTIVATE_LOCK = @"
			UPDATE @tableName
			SET inactive = 'true'
			WHERE name = :p1
		";

		private const string QUERY_GET_LOCK_NODE_NAME = @"
			SELECT *
			FROM @tableName
			WHERE name = :p1
		";

		private const string QUERY_DELETE_ACTIVE_LOCKS_FOR_NODE = @"
			DELETE FROM @tableName
			WHERE name = :p1 AND node = :p2 AND inactive = 'false'
		";

		/// <summary>
		/// Deletes every row whose name differs from the given one, leaving only rows for that lock
		/// name.
		/// </summary>
		private const string QUERY_DELETE_INACTIVE_LOCKS = @"
			DELETE FROM @tableName
			WHERE name != :p1
		";

		public StartupLockQuerySupport(IQSLogManager logManager, IRepositoryDatabaseInformation databaseInformation)
			: base(logManager, databaseInformation)
		{
		}

		protected PgOperationResult ActiveLockExistsForNode(string lockName, string node)
		{
			var query = DatabaseUtil.Substitute(QUERY_ACTIVE_LOCK_EXISTS_FOR_NODE, "tableName", "_locktable");
			// The array order matches the placeholders: lockName for :p1 and node for :p2.
			return OneExists(new PgDatabase.DatabaseQuery(query, new object[] { lockName, node }, false));
		}

		protected PgOperationResult InactiveLockExists(string lockName)
		{
			var query = DatabaseUtil.Substitute(QUERY_INACTIVE_LOCK_EXISTS, "tableName", "_locktable");
			return OneExists(new PgDatabase.DatabaseQuery(query, new object[] { lockName }, false));
		}

		protected PgOperationResult CreateLockTable()
		{
			var query = DatabaseUtil.Substitute(QUERY_CREATE_LOCK_TABLE, "tableName", "_locktable");
			return ExecuteNonQuery(new PgDatabase.DatabaseQuery(query, false), 0);
		}

		protected PgOperationResult TakeLock(string lockName, string node)
		{
			var query = DatabaseUtil.Substitute(QUERY_TAKE_LOCK, "tableName", "_locktable");
			// The creation time is sent as invariant-culture text with two fractional digits. For
			// example, 2.345 seconds gives ss.ff of 02.34, since ff keeps the leading digits
			// without rounding.
			return ExecuteNonQuery(new PgDatabase.DatabaseQuery(query, new object[] { Guid.NewGuid(), lockName, node, DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.ff", CultureInfo.InvariantCulture) }, false), 0);
		}

		protected PgOperationResult InactivateLock(string lockName)
		{
			var query = DatabaseUtil.Substitute(QUERY_INACTIVATE_LOCK, "tableName", "_locktable");
			return ExecuteNonQuery(new PgDatabase.DatabaseQuery(query, new object[] { lockName }, false), 0);
		}

		protected PgOperationResult ReadLockNodeName(string lockName, out string value)
		{
			var query = DatabaseUtil.Substitute(QUERY_GET_LOCK_NODE_NAME, "tableName", "_locktable");
			// Reads the Node column of the first matching row into value; with Name unique, at
			// most one row matches.
			return ReadFirstRow(new PgDatabase.DatabaseQuery(query, new object[] { lockName }, false), "Node", out value);
		}

		protected PgOperationResult RemoveActiveLocksForNode(string lockName, string node)
		{
			var query = DatabaseUtil.Substitute(QUERY_DELETE_ACTIVE_LOCKS_FOR_NODE, "tableName", "_locktable");
			// Removes only the given node's active row for this lock; an inactive row or another
			// node's row stays.
			return ExecuteNonQuery(new PgDatabase.DatabaseQuery(query, new object[] { lockName, node }, false), 0);
		}

		protected PgOperationResult RemoveInactiveLocks(string lockName)
		{
			var query = DatabaseUtil.Substitute(QUERY_DELETE_INACTIVE_LOCKS, "tableName", "_locktable");
			return ExecuteNonQuery(new PgDatabase.DatabaseQuery(query, new object[] { lockName }, false), 0);
		}
	}
}
