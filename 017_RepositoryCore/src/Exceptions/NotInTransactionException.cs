/*
 * Has one public constructor with a fixed message, so each instance created in code reads the same
 * and carries no inner exception.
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
    /// Thrown when a change is made outside the transaction it needs.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class NotInTransactionException : BackendException
    {
        /// <summary>
        /// Takes no arguments. The HTTP status is the base's default, since DefaultStatusCode is
        /// not overridden.
        /// </summary>
        public NotInTransactionException()
            : base("The operation requires a transaction.")
        {
        }


        protected NotInTransactionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
