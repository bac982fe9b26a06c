/*
 * Wraps the PostgreSQL message-queue queries inherited from MqQuerySupport and turns each
 * PgOperationResult into a normal return or an exception. ConnectionError becomes
 * DatabaseConnectionException, and any other non-Ok code becomes an InvalidOperationException that
 * carries the code and message. Reading goes through Consume, which returns a consumer that owns
 * its own connection and transaction for as long as the caller holds it. The consumer loads the
 * matching rows in its constructor and exposes them through an enumerator that maps one row to one
 * MqMessage per MoveNext. On Dispose, the consumer decides whether its transaction is committed or
 * rolled back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Newtonsoft.Json;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;
using Repository.Core.Database.QuerySupport;
using Repository.Core.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Database
{
	internal class Mq : MqQuerySupport, IMq
	{
		public Mq(IQSLogManager logManager, IMqDatabaseInformation databaseInformation) : base(logManager, databaseInformation)
		{}

		/// <summary>
		/// Serves as a liveness probe: it returns true only when the existence query for the queue
		/// table reports Ok, and it turns any exception into false so callers can poll it in a
		/// loop.
		/// </summary>
		public bool VerifyConnection()
		{
			try
			{
				return TableExists(SENSE_MQ_TABLE_NAME).ErrorCode == PgErrorCode.Ok;
			}
			catch
			{
				return false;
			}
		}

		public void Add(MqMessage message)
		{
			PgOperationResult operationResult = AddMessage(message);

			// UniqueViolation falls through to the same return as Ok, so adding a message that
			// clashes with an existing row returns normally instead of throwing.
			switch (operationResult.ErrorCode) {
				case PgErrorCode.Ok:
				case PgErrorCode.UniqueViolation:
					return;
				case PgErrorCode.ConnectionError:
					throw new DatabaseConnectionException(operationResult.Message, operationResult.InnerException);
				default:
					throw new InvalidOperationException(Format.AsInvariant($"{operationResult.ErrorCode}: {operationResult.Message}"), operationResult.InnerException);
			}
		}

		public void DeleteExpired(out int deletedCount, int commandTimeoutSeconds = 0)
		{
			PgOperationResult operationResult = DeleteExpiredMessages(out deletedCount, commandTimeoutSeconds);

			switch (operationResult.ErrorCode)
			{
				case PgErrorCode.Ok:
					return;
				case PgErrorCode.ConnectionError:
					throw new DatabaseConnectionException(operationResult.Message, operationResult.InnerException);
				default:
					throw new InvalidOperationException(Format.AsInvariant($"{operationResult.ErrorCode}: {operationResult.Message}"), operationResult.InnerException);
			}
		}

		/// <summary>
		/// With no topicsToDelete arguments, params passes an empty array to the query rather than
		/// null.
		/// </summary>
		public void DeleteAllBeforeLatestOfTopic(string source, string target, string topic, params string[] topicsToDelete)
		{
			PgOperationResult operationResult = DeleteAllMessagesBeforeLatestOfTopic(source, target, topic, topicsToDelete);

			switch (operationResult.ErrorCode)
			{
				case PgErrorCode.Ok:
					return;
				case PgErrorCode.ConnectionError:
					throw new DatabaseConnectionException(operationResult.Message, operationResult.InnerException);
				default:
					throw new InvalidOperationException(Format.AsInvariant($"{operationResult.ErrorCode}: {operationResult.Message}"), operationResult.InnerException);
			}
		}

		/// <summary>
		/// Nothing is read until the consumer is constructed here. The caller owns the returned
		/// object and must dispose it to release the connection, calling Complete first if the work
		/// should be committed.
		/// </summary>
		public IMqConsumer Consume(string source, string target, int maxLimit, params string[] topics)
		{
			return new MqConsumer(this, source, target, maxLimit, topics);
		}

		private sealed class MqConsumer : IMqConsumer
		{
			private readonly Devart.Data.PostgreSql.PgSqlConnection _connection;
			private readonly Devart.Data.PostgreSql.PgSqlTransaction _transaction;
			private readonly PgDatabase.QueryResultSet _resultSet;

			/// <summary>
			/// Starts false, so a consumer disposed without Complete rolls its transaction back.
			/// </summary>
			private bool _isCompleted;

			public MqConsumer(Mq mq, string source, string target, int maxLimit, params string[] topics)
			{
				// The connection and transaction are opened before ReadMessages, so the read runs
				// on the connection whose transaction Dispose later ends.
				try
				{
					_connection = PgDatabase.CreateConnection(mq.DatabaseInformation.ConnectionString);
					_connection.Open();
					_transaction = _connection.BeginTransaction();

					var operationResult = mq.ReadMessages(source, target, maxLimit, _connection, out var resultSet, topics);

					switch (operationResult.ErrorCode)
					{
						case PgErrorCode.Ok:
							_resultSet = resultSet;
							break;
						case PgErrorCode.ConnectionError:
							throw new DatabaseConnectionException(operationResult.Message, operationResult.InnerException);
						default:
							throw new InvalidOperationException(Format.AsInvariant($"{operationResult.ErrorCode}: {operationResult.Message}"), operationResult.InnerException);
					}
				}
				catch
				{
					// If any step fails, whatever was opened so far is rolled back and released
					// before rethrowing, because the caller never receives an object to dispose.
					// The null-conditionals cover failures that happen before the transaction or
					// connection exist.
					_transaction?.Rollback();
					_connection?.Close();
					_connection?.Dispose();
					throw;
				}
			}

			public void Complete()
			{
				_isCompleted = true;
			}

			/// <summary>
			/// Commit or rollback follows the Complete flag; the connection is then closed and
			/// disposed.
			/// </summary>
			public void Dispose()
			{
				if (_isCompleted)
				{
					_transaction?.Commit();
				}
				else
				{
					_transaction?.Rollback();
				}

				_transaction?.Dispose();
				_connection?.Close();
				_connection?.Dispose();
			}

			/// <summary>
			/// Each call makes a fresh enumerator over the same loaded result set, so the messages
			/// can be enumerated more than once while the consumer is alive.
			/// </summary>
			public IEnumerator<MqMessage> GetEnumerator()
			{
				return new MqMessageEnumerator(_resultSet);
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}

		private class MqMessageEnumerator : IEnumerator<MqMessage>
		{
			private readonly PgDatabase.QueryResultSet _queryResultSet;

			/// <summary>
			/// Begins at -1 so that the first MoveNext moves to row 0.
			/// </summary>
			private int _currentIndex;

			public MqMessageEnumerator(PgDatabase.QueryResultSet queryResultSet)
			{
				_queryResultSet = queryResultSet;
				_currentIndex = -1;
				Current = null;
			}

			public MqMessage Current { get; private set; }

			object System.Collections.IEnumerator.Current => Current;

			public bool MoveNext()
			{
				// Increments first, then checks bounds. With 2 rows, the first two calls see
				// indexes 0 and 1 and return true, and the third sees 2 and returns false.
				if (++_currentIndex >= _queryResultSet.ValueSet.Count)
				{
					return false;
				}

				try
				{
					// Columns are looked up by name and cast directly, so a missing column, a null
					// value or a wrong type throws and is wrapped below. MessageType is parsed
					// from its stored enum-member string.
					Current = new MqMessage
					{
						Id = (Guid)_queryResultSet.GetValue("Id", _currentIndex),
						MessageId = (Guid)_queryResultSet.GetValue("MessageId", _currentIndex),
						MessageType = ((string)_queryResultSet.GetValue("MessageType", _currentIndex)).FromEnumMemberValue<MqMessageType>(true),
						CreatedDate = (DateTime)_queryResultSet.GetValue("CreatedDate", _currentIndex),
						ExpiryDate = (DateTime)_queryResultSet.GetValue("ExpiryDate", _currentIndex),
						Source = (string)_queryResultSet.GetValue("Source", _currentIndex),
						Target = (string)_queryResultSet.GetValue("Target", _currentIndex),
						Topic = (string)_queryResultSet.GetValue("Topic", _currentIndex),
						Data = (string)_queryResultSet.GetValue("Data", _currentIndex)
					};
				}
				catch (Exception exception)
				{
					throw new InvalidOperationException(Format.AsInvariant($"Failed to translate result set into messages"), exception);
				}

				return true;
			}

			/// <summary>
			/// Only rewinds the index, so the next MoveNext reads row 0 again.
			/// </summary>
			public void Reset()
			{
				_currentIndex = -1;
			}

			void IDisposable.Dispose()
			{}
		}
	}
}
