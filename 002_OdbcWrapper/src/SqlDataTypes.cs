/*
 * ODBC SQL type codes; the values have gaps (9, then 12, then 91 to 93), so code can't treat them
 * as a contiguous range.
 */
namespace OdbcWrapper
{
	public enum SqlDataTypes
	{
		// ReSharper disable InconsistentNaming

		SQL_UNKNOWN_TYPE = 0,
		SQL_CHAR = 1,
		SQL_NUMERIC = 2,
		SQL_DECIMAL = 3,
		SQL_INTEGER = 4,
		SQL_SMALLINT = 5,
		SQL_FLOAT = 6,
		SQL_REAL = 7,
		SQL_DOUBLE = 8,
		SQL_DATETIME = 9,
		SQL_VARCHAR = 12,
		SQL_TYPE_DATE = 91,
		SQL_TYPE_TIME = 92,
		SQL_TYPE_TIMESTAMP = 93
	}
}
