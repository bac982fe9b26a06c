/*
 * Names the ODBC constants the wrappers hand to the driver manager, each member taking its number
 * from SqlConstants so the values are defined in one place.
 */
namespace OdbcWrapper
{
    public enum HandleType
    {
        Env = SqlConstants.SQL_HANDLE_ENV,
        Dbc = SqlConstants.SQL_HANDLE_DBC,
        Stmt = SqlConstants.SQL_HANDLE_STMT
    }

    public enum SqlCDataType
    {
        SqlCChar = SqlConstants.SQL_C_CHAR
    }

    public enum NullableParamaters
    {
        /// <summary>
        /// SQL_NTS: the string argument is null-terminated.
        /// </summary>
        NullTerminated = -3
    }

    public enum FreeStmtOption
    {
        SqlClose = SqlConstants.SQL_CLOSE
    }

    public enum StatementAttribute
    {
        /// <summary>
        /// Together these set up block fetching: row-wise binding, a per-row status array, a
        /// fetched-row counter and the rows per fetch.
        /// </summary>
        SQL_ATTR_ROW_BIND_TYPE = SqlConstants.SQL_ATTR_ROW_BIND_TYPE,
        SQL_ATTR_ROW_STATUS_PTR = SqlConstants.SQL_ATTR_ROW_STATUS_PTR,
        SQL_ATTR_ROWS_FETCHED_PTR = SqlConstants.SQL_ATTR_ROWS_FETCHED_PTR,
        SQL_ATTR_ROW_ARRAY_SIZE = SqlConstants.SQL_ATTR_ROW_ARRAY_SIZE
    }

    public enum FetchDirection
    {
        SQL_FETCH_NEXT = SqlConstants.SQL_FETCH_NEXT
    }
}
