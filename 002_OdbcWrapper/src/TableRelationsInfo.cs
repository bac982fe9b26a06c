/*
 * Holds one foreign-key link: the catalog, owner, table and column on the primary-key side, and
 * the same four on the foreign-key side.
 */
using System.Diagnostics;

namespace OdbcWrapper
{
	[DebuggerDisplay("{PkColumnName} ({PkTableName}) -> {FkColumnName} ({FkTableName})")]
	public class TableRelationsInfo
	{
		public string PkCatalogName { get; set; }
		public string PkOwnerName { get; set; }
		public string PkTableName { get; set; }
		public string PkColumnName { get; set; }
		public string FkCatalogName { get; set; }
		public string FkOwnerName { get; set; }
		public string FkTableName { get; set; }
		public string FkColumnName { get; set; }

		public override string ToString()
		{
			// Same text as the debugger display, e.g. Id (Customer) -> CustomerId (Order).
			return $"{PkColumnName} ({PkTableName}) -> {FkColumnName} ({FkTableName})";
		}
	}
}
