/*
 * Holds the outcome of a PostgreSQL operation: success, or a failure with a message, the original
 * exception and a coarse error category. Failures are classified from the exception. An
 * InvalidOperationException about an unopened connection is a connection error. A PgSqlException
 * is classified by matching its SQLSTATE code against a pattern table. Anything else is
 * OtherError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Data.PostgreSql;

namespace Repository.Core.Database
{
    public class PgOperationResult
    {
        /// <summary>
        /// Shared success instance; callers that compare by reference rely on getting this exact
        /// object.
        /// </summary>
        public static PgOperationResult Ok { get; } = new PgOperationResult(PgErrorCode.Ok);

        public PgOperationResult(PgErrorCode errorCode) => ErrorCode = errorCode;

        public PgOperationResult()
        {
            ErrorCode = PgErrorCode.Ok;
        }

        //extraMessage is used only for extra context in message when necessary. 
        //Don't use it for identifying operation result.
        //Use ErrorCode for that.
        public PgOperationResult(Exception ex, string extraMessage = null)
        {
            // With extraMessage "Insert failed" and exception text "boom" the message is "Insert
            // failed Exception: boom"; a PgSqlException contributes its Error text, falling back
            // to Message when that is null.
            Message = $"{(string.IsNullOrEmpty(extraMessage) ? string.Empty : $"{extraMessage} Exception: ")}{(ex as PgSqlException)?.Error ?? ex.Message}";
            InnerException = ex;
            InterpretErrorCode(ex);
        }

        public PgErrorCode ErrorCode { get; private set; }
        public string PgInternalErrorCode { get; private set; }
        public string Message { get; }
        public Exception InnerException { get; }

        /// <summary>
        /// Returns null on success, otherwise a new exception that carries this message and wraps
        /// the original.
        /// </summary>
        public Exception GetException()
        {
            if (ErrorCode == PgErrorCode.Ok)
            {
                return null;
            }

            return new Exception(Message, InnerException);
        }

        private void InterpretErrorCode(Exception ex)
        {
            if (ex is InvalidOperationException && ex.Message.Contains("Connection must be opened"))
            {
                ErrorCode = PgErrorCode.ConnectionError;
                return;
            }

            if ((ex as PgSqlException)?.ErrorCode != null)
            {
                var pgSqlException = ex as PgSqlException;
                // The nullable cast lets FirstOrDefault yield null when no pattern matches, so
                // unmatched codes become OtherError rather than the enum's default; for example
                // "23503" maps to ConstraintViolation.
                ErrorCode = _errorCodeMatching
                    .Where(x => Regex.IsMatch(pgSqlException.ErrorCode, x.Key))
                    .Select(x => (PgErrorCode?)x.Value).FirstOrDefault() ?? PgErrorCode.OtherError;

                // The raw code is kept only for PgSqlException failures.
                PgInternalErrorCode = pgSqlException.ErrorCode;
                return;
            }

            ErrorCode = PgErrorCode.OtherError;
        }

        private static readonly IDictionary<string, PgErrorCode> _errorCodeMatching = new Dictionary<string, PgErrorCode>
        {
            {"(08|57)[0-9A-Za-z]{3}", PgErrorCode.ConnectionError},
            {"28[0-9A-Za-z]{3}", PgErrorCode.AuthorizationError},
            {"42(701|710|712|723|P0[3-7])", PgErrorCode.Exists},
            {"42(703|704|883|P0[1-2])", PgErrorCode.NotExists},
            {"23505", PgErrorCode.UniqueViolation},
            {"23(?!505)[0-9A-Za-z]{3}", PgErrorCode.ConstraintViolation} //explicitly not unique constraint
        };
    }
}
