// Stand-in for Devart.Data.PostgreSql.PgSqlException: carries the server's message text (Error) and its SQLSTATE
// (ErrorCode). Client-side connection failures, which have no SQLSTATE from the server, get the standard class 08 code.
using System;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    [Serializable]
    public class PgSqlException : DbException
    {
        public PgSqlException(string message, string errorCode = null, Exception innerException = null)
            : base(message, innerException)
        {
            Error = message;
            ErrorCode = errorCode;
        }

        internal PgSqlException(NpgsqlException exception, string connectionErrorCode = null)
            : this((exception as PostgresException)?.MessageText ?? exception.Message,
                (exception as PostgresException)?.SqlState ?? connectionErrorCode, exception)
        {
        }

        /// <summary>The error text reported by the server.</summary>
        public string Error { get; }

        /// <summary>The five-character SQLSTATE code.</summary>
        public new string ErrorCode { get; }
    }
}
