/*
 * Gives app migration failures their own BackendException type, so they can be caught apart from
 * other backend errors; each constructor hands its arguments to the base unchanged.
 */
using System;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Exceptions
{
    /// <summary>
    /// Thrown when an app migration fails or the migration service reports a failure.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class AppMigrationException : BackendException
    {
        public AppMigrationException(string message)
            : base(message)
        {
        }

        public AppMigrationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Takes an already built LocalizedResource and no inner exception; the expression overload
        /// is the one that keeps a cause.
        /// </summary>
        public AppMigrationException(LocalizedResource localizedMessage)
            : base(localizedMessage)
        {
        }

        public AppMigrationException(Expression<Func<string>> localizedMessage, Exception innerException)
            : base(localizedMessage, innerException)
        {
        }


        /// <summary>
        /// Rebuilds the exception on deserialization, which a [Serializable] exception needs.
        /// DefaultStatusCode is not overridden here, so the HTTP status is the base's default.
        /// </summary>
        protected AppMigrationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
