/*
 * Defines a plain System.Exception subtype, outside the BackendException hierarchy, for failures
 * to create or open a database connection. Its four constructors pass the message, inner exception
 * or serialized data straight to the base.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Core.Exceptions
{
    /// <summary>
    /// Exception which is thrown when a connection to the database cannot be created/opened.
    /// </summary>
    [Serializable]
    public class DatabaseConnectionException : Exception
    {
        public DatabaseConnectionException()
        {
        }

        public DatabaseConnectionException(string message)
            : base(message)
        {
        }

        public DatabaseConnectionException(string message,
                                           Exception innerException)
            : base(message, innerException)
        {
        }

        protected DatabaseConnectionException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
