/*
 * Numeric and string values mirroring the ODBC C API for handle types, attribute identifiers, C
 * data types, fetch direction and statement close options.
 */
namespace OdbcWrapper
{
	public static class SqlConstants
	{
		public const ushort SQL_HANDLE_ENV = 1;
		public const ushort SQL_HANDLE_DBC = 2;
		public const ushort SQL_HANDLE_STMT = 3;
		public const ushort SQL_HANDLE_DESC = 4;
		public const ushort SQL_NULL_HANDLE = 0;

		public const ushort SQL_ATTR_ODBC_VERSION = 200;

		public const ushort SQL_OV_ODBC3 = 3;

		public const ushort SQL_DRIVER_COMPLETE = 1;

		public const ushort SQL_DRIVER_NOPROMPT = 0;

		public const ushort SQL_C_CHAR = 1;
		public const ushort SQL_C_LONG = 4;
		public const short SQL_WCHAR = -8;

		public const short SQL_C_SSHORT = -15;
		public const short SQL_C_DOUBLE = 8;

		public const ushort SQL_CLOSE = 0;

		/// <summary>
		/// Percent is the ODBC search-pattern wildcard, so these match every catalog or schema name
		/// in catalog functions.
		/// </summary>
		public const string SQL_ALL_CATALOGS = "%";
		public const string SQL_ALL_SCHEMAS = "%";

		public const ushort SQL_FETCH_NEXT = 1;

		public const int SQL_BIND_TYPE = 5;
		public const int SQL_ROWSET_SIZE = 9;
		public const int SQL_ATTR_ROW_STATUS_PTR = 25;
		public const int SQL_ATTR_ROWS_FETCHED_PTR = 26;
		public const int SQL_ATTR_ROW_ARRAY_SIZE = 27;
		/// <summary>
		/// Alias that keeps the ODBC 3 name while sharing the older SQL_BIND_TYPE value, 5.
		/// </summary>
		public const int SQL_ATTR_ROW_BIND_TYPE = SQL_BIND_TYPE;

		public const uint SQL_BIND_BY_COLUMN = 0;

		/// <summary>
		/// Length markers that tell the ODBC attribute setters whether the value is a pointer or an
		/// integer.
		/// </summary>
		public const int SQL_IS_POINTER = -4;
		public const int SQL_IS_UINTEGER = -5;
		public const int SQL_IS_INTEGER = -6;
		/// <summary>
		/// A driver-specific attribute number, far above the standard attributes listed here.
		/// </summary>
		public const int SQL_ATTR_UNLOCK_FUNCTION = 30001;
	}
}
