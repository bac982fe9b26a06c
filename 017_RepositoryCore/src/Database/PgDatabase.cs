/*
 * Gives derived classes helpers that run PostgreSQL commands through Devart's PgSqlConnection.
 * Each protected helper builds a new connection from DatabaseInformation.ConnectionString and
 * disposes it when the call returns. A DatabaseQuery holds the command text, its positional
 * parameter rows and a running list of execution results. Writes run once per parameter row, and
 * reads copy rows into a QueryResultSet. DatabaseQuerySet runs several queries inside one
 * transaction. Most database failures come back as PgOperationResult values instead of propagating
 * as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Devart.Data.PostgreSql;

using Garvovex.Sense.ExtendedFramework.Extensions;

using Repository.Core.Database.Information;

namespace Repository.Core.Database
{
	internal abstract class PgDatabase
	{
		#region Protected
		/// <summary>
		/// Subclasses supply the information; its connection string is read again on every call.
		/// </summary>
		protected PgDatabase(IDatabaseInformation databaseInformation) { DatabaseInformation = databaseInformation; }

		protected IDatabaseInformation DatabaseInformation { get; }
		#endregion
		#region Public
		/// <summary>
		/// Only constructs the connection and does not open it; the caller owns disposal.
		/// </summary>
		public static PgSqlConnection CreateConnection(string connectionString) { return new PgSqlConnection(connectionString); }
		#endregion
		#region Private
		private PgSqlConnection CreateConnection() { return CreateConnection(DatabaseInformation.ConnectionString); }

		/// <summary>
		/// A commandTimeout of 0 keeps the command's default, because DatabaseQuery only applies
		/// values above zero.
		/// </summary>
		protected PgOperationResult ExecuteNonQuery(DatabaseQuery query, int commandTimeout = 0)
		{
			using (PgSqlConnection connection = CreateConnection())
			{
				return query.ExecuteNonQuery(connection, commandTimeout);
			}
		}

		/// <summary>
		/// Every query in the set shares this one connection, so they commit or roll back together.
		/// </summary>
		protected PgOperationResult ExecuteNonQuery(DatabaseQuerySet querySet, int commandTimeout = 0)
		{
			using (PgSqlConnection connection = CreateConnection())
			{
				return querySet.ExecuteNonQuery(connection, commandTimeout);
			}
		}

		/// <summary>
		/// Reads at most one row and converts its first column with the invariant culture. Only the
		/// value 1 gives Ok, so a query like "select count(*)" returning 2 yields Missing, as does
		/// an empty result. Read failures are passed through unchanged.
		/// </summary>
		protected PgOperationResult OneExists(DatabaseQuery query)
		{
			PgOperationResult result = ReadAllRows(query, out QueryResultSet resultSet, 1);
			if (result == PgOperationResult.Ok)
			{
				if (resultSet.ValueSet.Count == 0)
				{
					return new PgOperationResult(PgErrorCode.Missing);
				}

				if (Convert.ToInt32(resultSet.GetValue(0, 0), CultureInfo.InvariantCulture) == 1)
				{
					return PgOperationResult.Ok;
				}
				return new PgOperationResult(PgErrorCode.Missing);
			}
			return result;
		}

		protected PgOperationResult ReadFirstRow(DatabaseQuery query, string columnName, out string value)
		{
			// Set first so every failure path leaves callers an empty string rather than an
			// unassigned value.
			value = string.Empty;
			PgOperationResult result = ReadAllRows(query, out QueryResultSet resultSet, 1);
			if (result == PgOperationResult.Ok)
			{
				if (resultSet.ValueSet.Count == 0)
				{
					return new PgOperationResult(PgErrorCode.Missing);
				}

				try
				{
					// The column name is matched case-insensitively, because both the stored field
					// names and the lookup key are lower-cased. An unknown column throws here and
					// is turned into a result.
					value = resultSet.GetValue(columnName, 0).ToString();
				}
				catch (Exception e)
				{
					return new PgOperationResult(e, null);
				}
			}
			return result;
		}

		/// <summary>
		/// The resultLimit caps how many rows are copied, and the default int.MaxValue reads them
		/// all.
		/// </summary>
		protected PgOperationResult ReadAllRows(DatabaseQuery query, out QueryResultSet resultSet, int resultLimit = int.MaxValue)
		{
			using (PgSqlConnection connection = CreateConnection())
			{
				return query.ReadAllRows(out resultSet, connection, resultLimit);
			}
		}

		protected PgOperationResult ReadAllRows(DatabaseQuery query, out IList<object[]> values, int resultLimit = int.MaxValue)
		{
			// Starts as an empty list so failures never return null. On success the result set's
			// own row list is handed out without copying.
			values = new List<object[]>();

			PgOperationResult result = ReadAllRows(query, out QueryResultSet resultSet, resultLimit);
			if (result == PgOperationResult.Ok)
			{
				values = resultSet.ValueSet;
			}
			return result;
		}
		#endregion
		#region Nested
		protected class DatabaseQuerySet : List<DatabaseQuery>
		{
			#region Public
			public DatabaseQuerySet() : base() { }

			public DatabaseQuerySet(IEnumerable<DatabaseQuery> collection) : base(collection) { }

			/// <summary>
			/// Opens the connection and begins a transaction, then runs each query in order. The
			/// first non-Ok result rolls back and is returned; if none fails, the transaction
			/// commits. A query with ContinueOnError still reports Ok after failed rows, so it
			/// never causes a rollback.
			/// </summary>
			public PgOperationResult ExecuteNonQuery(PgSqlConnection connection, int commandTimeout)
			{
				try
				{
					connection.Open();
					connection.BeginTransaction();

					foreach (DatabaseQuery execution in this)
					{
						PgOperationResult result = execution.ExecuteNonQuery(connection, commandTimeout);
						if (result != PgOperationResult.Ok)
						{
							if (connection.State == System.Data.ConnectionState.Open)
							{
								connection.Rollback();
							}
							return result;
						}
					}

					connection.Commit();
					return PgOperationResult.Ok;
				}
				catch (Exception e)
				{
					return new PgOperationResult(e, null);
				}
			}
			#endregion
		}

		/// <summary>
		/// An ImpactedRows value of -1 is written only for a failed execution, with ErrorLog
		/// holding the exception message.
		/// </summary>
		protected class ExecutionResult
		{
			#region Properties
			public int ImpactedRows { get; set; }

			public string ErrorLog { get; set; }
			#endregion
			#region Public
			public ExecutionResult() { }
			#endregion
		}

		/// <summary>
		/// Each object[] in ValueSet is positionally aligned with FieldNames.
		/// </summary>
		protected class QueryResultSet
		{
			#region Properties
			public List<string> FieldNames { get; set; }

			public List<object[]> ValueSet { get; set; }
			#endregion
			#region Public
			public QueryResultSet()
			{
				FieldNames = new List<string>();
				ValueSet = new List<object[]>();
			}

			public object GetValue(string fieldName, int rowIndex)
			{
				int fieldIndex = FieldNames.IndexOf(fieldName.ToLowerInvariant());
				if (fieldIndex < 0)
				{
					throw new Exception("FieldName " + fieldName + " not found.");
				}
				return GetValue(fieldIndex, rowIndex);
			}

			/// <summary>
			/// Checks only that the row exists. With one row, rowIndex 1 gives 0 &lt; 1 and throws,
			/// while a bad fieldIndex fails in the array access.
			/// </summary>
			public object GetValue(int fieldIndex, int rowIndex)
			{
				if (ValueSet.Count - 1 < rowIndex)
				{
					throw new Exception(((IFormattable)$"Row number {rowIndex} not found.").AsInvariant());
				}

				return ValueSet[rowIndex][fieldIndex];
			}
			#endregion
		}

		/// <summary>
		/// NameSet gives the parameter count, and each ValueSet row supplies one execution's
		/// values, bound by position.
		/// </summary>
		[DebuggerDisplay("ParameterSet: FieldCount{}, {ParameterSet}")]
		protected class QueryParameterSet
		{
			#region Properties
			public int FieldCount { get { return NameSet?.Count ?? 0; } }

			public int ValueCount { get { return ValueSet?.Count ?? 0; } }

			public List<string> NameSet { get; }

			public List<object[]> ValueSet { get; }
			#endregion
			#region Public
			public QueryParameterSet() : this(new List<string>(), new List<object[]>()) {}

			/// <summary>
			/// Names are generated from the first row's length, so rows of three values get p1, p2,
			/// p3. An empty list makes First() throw.
			/// </summary>
			public QueryParameterSet(List<object[]> valueSet)
				: this(Enumerable.Range(1, valueSet.First().Length).Select(x => "p" + x.AsInvariant()).ToList(), valueSet) { }

			/// <summary>
			/// Wraps the arguments as a single value row.
			/// </summary>
			public QueryParameterSet(params object[] valueSet)
				: this(Enumerable.Range(1, valueSet.Length).Select(x => "p" + x.AsInvariant()).ToList(), new List<object[]>() { valueSet }) { }

			public QueryParameterSet(List<string> nameSet, List<object[]> valueSet)
			{
				Validate(nameSet, valueSet);
				NameSet = nameSet;
				ValueSet = valueSet;
			}

			/// <summary>
			/// Checks rows only when names exist. There must then be at least one row, and every
			/// row's length must equal the name count.
			/// </summary>
			private static void Validate(List<string> nameSet, List<object[]> valueSet)
			{
				if (nameSet.Any())
				{
					if (!valueSet.Any())
					{
						throw new Exception("No parameters given.");
					}
					if (valueSet.Count(x => x.Length != nameSet.Count) > 0)
					{
						throw new Exception("Length of Parameter Names does not match Value list.");
					}
				}
			}
			#endregion
		}

		[DebuggerDisplay("Query: {CommandText}, {ParameterSet}")]
		protected class DatabaseQuery
		{
			#region Properties
			public string CommandText { get; }

			public QueryParameterSet ParameterSet { get; }

			public List<ExecutionResult> ExecutionResultSet { get; }

			public QueryResultSet ResultSet { get; }

			public bool ContinueOnError { get; }

			/// <summary>
			/// True for a null set and for the empty set the basic constructor creates.
			/// </summary>
			public bool ParameterLess { get { return ParameterSet == null || ParameterSet.FieldCount == 0; } }

			/// <summary>
			/// Queries with more than one value row can only be executed, never read, since
			/// CreateCommand rejects them.
			/// </summary>
			public bool MultiParameterValues { get { return !ParameterLess && ParameterSet.ValueCount > 1; } }

			/// <summary>
			/// Builds a new filtered list on each access, picking entries marked -1 by a caught
			/// failure.
			/// </summary>
			public List<ExecutionResult> ErrorResultSet { get { return ExecutionResultSet.Where(result => result.ImpactedRows < 0).ToList(); } }

			private string DefaultErrorMessage { get { return "Failed to execute query: '" + CommandText + "'."; } }
			#endregion
			#region Public
			/// <summary>
			/// With continueOnError set, a failing parameter row is logged into ExecutionResultSet
			/// instead of aborting the remaining rows.
			/// </summary>
			public DatabaseQuery(string commandText, bool continueOnError = false)
			{
				CommandText = commandText;
				ParameterSet = new QueryParameterSet();
				ContinueOnError = continueOnError;
				ExecutionResultSet = new List<ExecutionResult>();
				ResultSet = new QueryResultSet();
			}

			public DatabaseQuery(string commandText, QueryParameterSet parameterSet, bool continueOnError = false)
				: this(commandText, continueOnError) { ParameterSet = parameterSet; }

			public DatabaseQuery(string commandText, object[] valueSet, bool continueOnError = false)
				: this(commandText, continueOnError) { ParameterSet = new QueryParameterSet(valueSet); }
			#endregion
			#region Private
			[SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities",
				Justification = "Potential Sql strings are hardwired in source.")]
			private PgSqlCommand CreateCommand(PgSqlConnection connection, int commandTimeout)
			{
				if (MultiParameterValues)
				{
					throw new NotImplementedException("Cannot create single command for a Query with multiple parameter value sets");
				}

				PgSqlCommand command = null;

				try
				{
					command = new PgSqlCommand(CommandText, connection);

					command.Connection.Open();
					if (commandTimeout > 0)
					{
						command.CommandTimeout = commandTimeout;
					}

					if (!ParameterLess)
					{
						command.ParameterCheck = true;

						command.Prepare();

						for (int i = 0; i < ParameterSet.NameSet.Count; i++)
						{
							command.Parameters[i].Value = ParameterSet.ValueSet.First()[i];
						}
					}
				}
				catch
				{
					command?.Dispose();
					throw;
				}

				return command;
			}

			[SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities",
				Justification = "Potential Sql strings are hardwired in source.")]
			internal PgOperationResult ExecuteNonQuery(PgSqlConnection connection, int commandTimeout)
			{
				try
				{
					using (PgSqlCommand command = new PgSqlCommand(CommandText, connection))
					{
						command.Connection.Open();
						if (commandTimeout > 0)
						{
							command.CommandTimeout = commandTimeout;
						}

						if (!ParameterLess)
						{
							command.ParameterCheck = true;

							command.Prepare();

							foreach (object[] values in ParameterSet.ValueSet)
							{
								for (int i = 0; i < ParameterSet.FieldCount; i++)
								{
									command.Parameters[i].Value = values[i];
								}
								try
								{
									ExecutionResultSet.Add(new ExecutionResult() { ImpactedRows = command.ExecuteNonQuery() });
								}
								catch (Exception e)
								{
									if (ContinueOnError)
									{
										ExecutionResultSet.Add(new ExecutionResult() { ImpactedRows = -1, ErrorLog = e.Message });

									}
									else
									{
										// Rows executed before this failure are not undone here;
										// only an enclosing DatabaseQuerySet transaction rolls
										// them back.
										return new PgOperationResult(e, DefaultErrorMessage);
									}
								}
							}
						}
						else
						{
							try
							{
								ExecutionResultSet.Add(new ExecutionResult() { ImpactedRows = command.ExecuteNonQuery() });
							}
							catch (Exception e)
							{
								if (ContinueOnError)
								{
									ExecutionResultSet.Add(new ExecutionResult() { ImpactedRows = -1, ErrorLog = e.Message });

								}
								else
								{
									return new PgOperationResult(e, DefaultErrorMessage);
								}
							}
						}

						// Reached even when rows failed under ContinueOnError, so callers must
						// inspect ErrorResultSet.
						return PgOperationResult.Ok;
					}
				}
				catch (Exception e)
				{
					return new PgOperationResult(e, DefaultErrorMessage);
				}
			}

			/// <summary>
			/// With closeConnection true, the connection is closed after reading, whether the read
			/// succeeds or fails.
			/// </summary>
			internal PgOperationResult ReadAllRows(out QueryResultSet resultSet, PgSqlConnection connection, int resultLimit = int.MaxValue, 
				int commandTimeout = 0, bool closeConnection = true)
			{
				resultSet = new QueryResultSet();

				try
				{
					using (PgSqlCommand command = CreateCommand(connection, commandTimeout))
					{
						PgSqlDataReader reader = null;
						try
						{
							reader = command.ExecuteReader();

							int valueCount = reader.FieldCount;

							for (int i = 0; i < valueCount; i++)
							{
								// Names are lower-cased so GetValue's lower-cased lookup matches
								// regardless of the query's column casing.
								resultSet.FieldNames.Add(reader.GetName(i).ToLowerInvariant());
							}

							// The limit is tested before Read, so a limit of 1 never advances the
							// reader past the first row.
							for (int i = 0; i < resultLimit && reader.Read(); i++)
							{
								object[] row = new object[valueCount];
								reader.GetValues(row);
								resultSet.ValueSet.Add(row);
							}

							return PgOperationResult.Ok;
						}
						catch (Exception e)
						{
							return new PgOperationResult(e, null);
						}
						finally
						{
							// Runs after the return value is chosen, releasing the reader before
							// the connection is closed.
							reader?.Close();
							if (closeConnection)
							{ 
								command?.Connection.Close();
							}
						}
					}
				}
				catch (Exception e)
				{
					return new PgOperationResult(e, null);
				}
			}
			#endregion
		}

		/// <summary>
		/// Holds index metadata as given, with column order kept as listed.
		/// </summary>
		[DebuggerDisplay("DatabaseIndex: {TableName} {Name}, ID={ColumnNames}")]
		protected class DatabaseIndex
		{
			#region Public
			public string Name { get; set; }

			public string TableName { get; set; }

			public List<string> ColumnNames { get; set; }

			public bool Unique { get; set; }
			#endregion
		}

		/// <summary>
		/// Immutable after construction; DeleteRule is kept exactly as the supplied string.
		/// </summary>
		[DebuggerDisplay("{TableName}.{ColumnName} > {ForeignTableName}.{ForeignColumnName}")]
		protected class ForeignKeyConstraint
		{
			#region Public
			public ForeignKeyConstraint(string constraintName, string tableName, string columnName, string foreignTableName, string foreignColumnName, string deleteRule)
			{
				ConstraintName = constraintName;
				TableName = tableName;
				ColumnName = columnName;
				ForeignTableName = foreignTableName;
				ForeignColumnName = foreignColumnName;
				DeleteRule = deleteRule;
			}

			public string ConstraintName { get; }

			public string TableName { get; }

			public string ColumnName { get; }

			public string ForeignTableName { get; }

			public string ForeignColumnName { get; }

			public string DeleteRule { get; }
			#endregion
		}
		#endregion
	}
}
