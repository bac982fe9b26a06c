/*
 * Contract for ODBC access: listing database names and owners, reading a table's foreign-key
 * relations, returning query rows as object arrays with a given row-set size, and unlocking a
 * driver through its connection.
 */
using System.Collections.Generic;

namespace OdbcWrapper
{
	public interface IOdbcWrapper
	{
		IList<string> GetDatabaseNames(string connectionString, string connectionType);

		IList<string> GetDatabaseOwners(string connectionString, string connectionType);

		List<TableRelationsInfo> GetTableRelations(string connectionString, string catalog, string owner, string table);

		IEnumerable<object[]> ExecuteQuery(string query, string connectionString, int rowSetSize);

		void UnlockSimbaDriver(string connectionString);
	}
}
