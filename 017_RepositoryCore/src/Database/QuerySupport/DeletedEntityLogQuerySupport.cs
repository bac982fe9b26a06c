/*
 * Maintains a log of deleted entities in the _deletedEntityLog table. It creates the table with
 * its lookup index, appends batches of deleted-entity records, and queries them with optional
 * filters and paging. It also trims the oldest rows by age or by count. Size and row-count probes
 * report how large the log has grown, and the trimming methods return how many rows they removed,
 * so a caller can delete in bounded batches. Failed trims throw PersistenceFailedException, while
 * the other methods report failure through their results.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;
using Repository.Core.Exceptions;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Repository.Core.Database.QuerySupport
{
	internal class DeletedEntityLogQuerySupport : PgDatabaseQuerySupport
	{
		/// <summary>
		/// The primary key on entity id and type keeps at most one log row per deleted entity of a
		/// given type.
		/// </summary>
		private const string QUERY_CREATE_DELETED_ENTITY_LOG_TABLE = @"
			CREATE TABLE @tableName (
				entityid uuid NOT NULL,
				entitytype character varying(200) NOT NULL,
				deletedbyuser character varying(200) NOT NULL,
				deleteddate timestamp without time zone NOT NULL,
				info text NOT NULL,
				CONSTRAINT @tableName_pkey PRIMARY KEY (entityid, entitytype)
			)
		";

		private const string QUERY_CREATE_DELETED_ENTITY_LOG_TABLE_INDEX = @"
			CREATE INDEX IX_@tableName_1 ON @tableName (entitytype, deleteddate, deletedbyuser)
		";

		private const string QUERY_GET_DELETED_ENTITY_LOG = @"
			SELECT entityid, entitytype, deletedbyuser, deleteddate, info
			FROM _deletedentitylog
			WHERE entitytype = :p1
		";

		private const string QUERY_ADD_DELETED_ENTITY_LOG = @"
			INSERT INTO @tableName (entityid, entitytype, deletedbyuser, deleteddate, info)
			VALUES (:p1, :p2, :p3, :p4, :p5)
		";

		private const string QUERY_DELETE_BY_DATE_DELETED_ENTITY_LOG = @"
			DELETE FROM @tableName
			WHERE entityid IN (SELECT entityid FROM @tableName WHERE deleteddate < :p1 LIMIT :p2)
		";

		private const string QUERY_DELETE_BY_NUMBER_DELETED_ENTITY_LOG = @"
			DELETE FROM @tableName
			WHERE entityid IN (SELECT entityid FROM @tableName ORDER BY deleteddate ASC LIMIT :p1)
		";

		private const string QUERY_DELETED_ENTITY_LOG_SIZE = @"
			SELECT pg_total_relation_size('@tableName')
		";

		private const string QUERY_DELETED_ENTITY_LOG_COUNT = @"
			SELECT COUNT(*) FROM @tableName
		";


		public DeletedEntityLogQuerySupport(IQSLogManager logManager, IRepositoryDatabaseInformation databaseInformation)
			: base(logManager, databaseInformation)
		{ }


		protected PgOperationResult CreateDeletedEntityLogTable()
		{
			var query1 = DatabaseUtil.Substitute(QUERY_CREATE_DELETED_ENTITY_LOG_TABLE, "tableName", "_deletedEntityLog");
			var query2 = DatabaseUtil.Substitute(QUERY_CREATE_DELETED_ENTITY_LOG_TABLE_INDEX, "tableName", "_deletedEntityLog");
			// The index statement follows the table statement in the set because it needs the
			// table to exist.
			return ExecuteNonQuery(new DatabaseQuerySet { new DatabaseQuery(query1), new DatabaseQuery(query2) });
		}

		/// <summary>
		/// Builds the WHERE clause step by step, numbering each optional parameter after those
		/// already added. For example, a user name and an id without a date give :p2 for the user
		/// and :p3 for the id. A default date or an empty Guid disables that filter, and a skip or
		/// take of zero or less adds no OFFSET or LIMIT.
		/// </summary>
		protected PgOperationResult GetDeletedEntityLog(string type, string deletedByUser, DateTime deletedFromDate, int skip, int take, Guid id, out IList<object[]> values)
		{
			var parameters = new List<object> { type };
			var queryCondition = QUERY_GET_DELETED_ENTITY_LOG;

			if (!string.IsNullOrEmpty(deletedByUser))
			{
				queryCondition += " AND deletedbyuser = :p" + (parameters.Count + 1).AsInvariant();
				parameters.Add(deletedByUser);
			}

			if (deletedFromDate != default(DateTime))
			{
				queryCondition += " AND deleteddate >= :p" + (parameters.Count + 1).AsInvariant();
				parameters.Add(deletedFromDate);
			}

			if (id != default(Guid))
			{
				queryCondition += " AND entityid = :p" + (parameters.Count + 1).AsInvariant();
				parameters.Add(id);
			}

			queryCondition += " ORDER BY deleteddate";

			if (skip > 0)
			{
				// skip and take are integers written as invariant text, so only numeric literals
				// enter the SQL here.
				queryCondition += " OFFSET " + skip.AsInvariant();
			}

			if (take > 0)
			{
				queryCondition += " LIMIT " + take.AsInvariant();
			}

			return ReadAllRows(new DatabaseQuery(queryCondition, parameters.ToArray()), out values);
		}

		protected List<string> LogDeletedEntities(IEnumerable<DeletedEntityInfo> entities)
		{
			// Null or empty input returns an empty list without touching the database.
			if (entities == null || !entities.Any()) return new List<string>();

			// Each entity becomes one row of parameters in a QueryParameterSet, so the single
			// insert statement runs once per entity.
			var query = new DatabaseQuery(
				DatabaseUtil.Substitute(QUERY_ADD_DELETED_ENTITY_LOG, "tableName", "_deletedEntityLog"),
				new QueryParameterSet(
					entities.Select(entity => new object[]
					{
						entity.ObjectID, entity.ObjectType, entity.DeletedByUser, entity.DeletedDate, entity.EntityContent
					}).ToList()
				),
				true
			);
			ExecuteNonQuery(query);

			// Returns an empty list when no row failed; otherwise it returns the ErrorLog of every
			// execution result, one per row.
			return query.ErrorResultSet.Count <= 0
				? new List<string>()
				: query.ExecutionResultSet.Select(result => result.ErrorLog).ToList();
		}

		/// <summary>
		/// Removes at most limit rows deleted before end and returns how many were removed. Calling
		/// it repeatedly until it returns 0 clears all older rows in batches.
		/// </summary>
		protected int DeleteByDateDeletedEntities(DateTime end, int limit)
		{
			var query = new DatabaseQuery(DatabaseUtil.Substitute(QUERY_DELETE_BY_DATE_DELETED_ENTITY_LOG, "tableName", "_deletedEntityLog"),
				new QueryParameterSet(end, limit));

			var result = ExecuteNonQuery(query);
			if (result.ErrorCode != PgErrorCode.Ok)
			{
				throw new PersistenceFailedException(() => $"Failed to delete rows from deleted entity log.", result.InnerException);
			}

			return query.ExecutionResultSet.First().ImpactedRows;
		}

		/// <summary>
		/// Removes the limit oldest rows by deleted date and returns how many went.
		/// </summary>
		protected int DeleteByNumberDeletedEntities(int limit)
		{
			var query = new DatabaseQuery(DatabaseUtil.Substitute(QUERY_DELETE_BY_NUMBER_DELETED_ENTITY_LOG, "tableName", "_deletedEntityLog"),
				new QueryParameterSet(limit));

			var result = ExecuteNonQuery(query);
			if (result.ErrorCode != PgErrorCode.Ok)
			{
				throw new PersistenceFailedException(() => $"Failed to delete rows from deleted entity log.", result.InnerException);
			}

			return query.ExecutionResultSet.First().ImpactedRows;
		}

		protected bool TryGetDeletedEntitiesSizeInMegaBytes(out long size)
		{
			size = 0;

			var query = new DatabaseQuery(DatabaseUtil.Substitute(QUERY_DELETED_ENTITY_LOG_SIZE, "tableName", "_deletedEntityLog"));
			var result = ReadFirstRow(query, "pg_total_relation_size", out var value);

			if (result.ErrorCode != PgErrorCode.Ok || !long.TryParse(value, out var sizeInBytes)) return false;

			// Integer division truncates: 5,000,000 bytes give 4882 KB and then 4 MB.
			size = sizeInBytes / 1024 / 1024;
			return true;
		}

		protected bool TryGetDeletedEntitiesLogCount(out long count)
		{
			count = 0;

			var query = new DatabaseQuery(DatabaseUtil.Substitute(QUERY_DELETED_ENTITY_LOG_COUNT, "tableName", "_deletedEntityLog"));
			// PostgreSQL names the COUNT(*) result column count, which is exactly what
			// nameof(count) yields.
			var result = ReadFirstRow(query, nameof(count), out var value);

			if (result.ErrorCode != PgErrorCode.Ok || !long.TryParse(value, out var countValue)) return false;

			count = countValue;
			return true;
		}
	}
}
