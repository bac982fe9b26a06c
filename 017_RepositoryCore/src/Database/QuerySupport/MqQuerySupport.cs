/*
 * Implements a message queue on a PostgreSQL table. Messages are inserted with a fresh row id and
 * consumed by reading and deleting them in one statement. They are also removed when expired or
 * superseded by a newer message on a topic. FOR UPDATE SKIP LOCKED lets several consumers work on
 * the table at once without taking the same rows. Topic filters are built as OR lists of numbered
 * parameters placed after the fixed ones.
 */
using Devart.Data.PostgreSql;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;
using System.Linq;

namespace Repository.Core.Database.QuerySupport
{
	internal class MqQuerySupport : PgDatabaseQuerySupport
	{
		protected const string SENSE_MQ_TABLE_NAME = "sensemq";


		/// <summary>
		/// The CTE deletes the selected messages and returns them, so reading consumes them. Rows
		/// locked by another transaction are skipped rather than waited on, and the outer ORDER BY
		/// restores creation order for the returned rows.
		/// </summary>
		protected const string QUERY_READ_MQ_MESSAGES = @"
			WITH  deleted as (
				DELETE FROM @tableName
				WHERE id = ANY (
					SELECT id
					FROM @tableName
					WHERE source = :p1 AND target = :p2 @readCondition
					ORDER BY createddate
					LIMIT @limit
					FOR UPDATE SKIP LOCKED
				)
				RETURNING *
			)
			SELECT  *
			FROM deleted 
			ORDER BY createddate;
			";

		/// <summary>
		/// Relies on a unique constraint or index over target, topic and messageid, which
		/// PostgreSQL requires for this ON CONFLICT target; a repeated message is silently dropped.
		/// </summary>
		private const string QUERY_ADD_MQ_MESSAGE = @"
			INSERT INTO @tableName (id, messageid, messagetype, createddate, expirydate, source, target, topic, data)
			VALUES (:p1, :p2, :p3, :p4, :p5, :p6, :p7, :p8, :p9)
			ON CONFLICT(target, topic, messageid)
			DO NOTHING
		";

		private const string QUERY_DELETE_EXPIRED_MQ_MESSAGES = @"
			DELETE FROM @tableName
			WHERE id IN (
				SELECT id
				FROM @tableName
				WHERE source = :p1 AND expirydate < :p2
				FOR UPDATE SKIP LOCKED
			)
		";

		private const string QUERY_SKIP_MQ_MESSAGES = @"
			DELETE FROM @tableName
			WHERE id IN (
				SELECT id
				FROM @tableName
				WHERE createddate < (
					SELECT MAX(createddate)
					FROM @tableName
					WHERE source = :p1 AND target = :p2 AND topic = :p3
				)
				AND source = :p1 AND target = :p2 @skipCondition
				FOR UPDATE SKIP LOCKED
			)
		";


		public MqQuerySupport(IQSLogManager logManager, IDatabaseInformation databaseInformation)
			: base(logManager, databaseInformation)
		{ }


		protected PgOperationResult AddMessage(MqMessage message)
		{
			return ExecuteNonQuery(new DatabaseQuery(
				DatabaseUtil.Substitute(QUERY_ADD_MQ_MESSAGE, "tableName", SENSE_MQ_TABLE_NAME),
				new object[]
				{
					System.Guid.NewGuid(),
					message.MessageId,
					message.MessageType.ToEnumMemberValue(true),
					message.CreatedDate,
					message.ExpiryDate,
					message.Source,
					message.Target,
					message.Topic,
					message.Data
				}));
		}

		/// <summary>
		/// For topics a and b the condition becomes AND (topic = :p3 OR topic = :p4) and the limit
		/// becomes :p5, matching the parameters source, target, a, b, maxLimit. With no topics the
		/// limit is :p3.
		/// </summary>
		protected PgOperationResult ReadMessages(string source, string target, int maxLimit, PgSqlConnection connection, out QueryResultSet resultSet, params string[] topics)
		{
			var baseParameters = new object[]
			{
				source,
				target
			};
			var query = DatabaseUtil.Substitute(
				DatabaseUtil.Substitute(
					DatabaseUtil.Substitute(
						QUERY_READ_MQ_MESSAGES,
						"tableName", SENSE_MQ_TABLE_NAME),
					"readCondition", topics.Any()
						? Format.AsInvariant($"AND ({string.Join(" OR ", topics.Select((_, index) => Format.AsInvariant($"topic = :p{index + baseParameters.Length + 1}")))})")
						: string.Empty),
				"limit", Format.AsInvariant($":p{baseParameters.Length + topics.Length + 1}"));

			var parameters = baseParameters.Concat(topics).ToList();
			parameters.Add(maxLimit);

			var databaseQuery = new DatabaseQuery(query, parameters.ToArray());
			return databaseQuery.ReadAllRows(out resultSet, connection, maxLimit, 0);
		}

		/// <summary>
		/// Deletes messages of this source and target created before the newest message of topic;
		/// with topicsToSkip only those topics are deleted, otherwise all. If topic has no
		/// messages, MAX yields NULL and nothing is deleted.
		/// </summary>
		protected PgOperationResult DeleteAllMessagesBeforeLatestOfTopic(string source, string target, string topic, params string[] topicsToSkip)
		{
			var baseParameters = new object[]
			{
				source,
				target,
				topic
			};
			var query = DatabaseUtil.Substitute(
				DatabaseUtil.Substitute(
					QUERY_SKIP_MQ_MESSAGES,
					"tableName", SENSE_MQ_TABLE_NAME),
				"skipCondition", topicsToSkip.Any()
					? Format.AsInvariant($"AND ({string.Join(" OR ", topicsToSkip.Select((_, index) => Format.AsInvariant($"topic = :p{index + baseParameters.Length + 1}")))})")
					: string.Empty);

			return ExecuteNonQuery(new DatabaseQuery(query, baseParameters.Concat(topicsToSkip).ToArray()));
		}

		protected PgOperationResult DeleteExpiredMessages(out int impactedRows, int commandTimeoutSeconds = 0)
		{
			var query = new DatabaseQuery(
				DatabaseUtil.Substitute(QUERY_DELETE_EXPIRED_MQ_MESSAGES, "tableName", SENSE_MQ_TABLE_NAME),
				new object[] { "Repository", MqMessage.Now });

			var result = ExecuteNonQuery(query, commandTimeoutSeconds);
			// impactedRows is -1 when no execution result was recorded.
			impactedRows = query.ExecutionResultSet.FirstOrDefault()?.ImpactedRows ?? -1;

			return result;
		}
	}
}
