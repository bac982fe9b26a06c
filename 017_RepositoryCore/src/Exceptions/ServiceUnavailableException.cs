/*
 * Every constructor passes its arguments to the base unchanged, and the status override applies
 * whichever constructor built the instance, including the deserializing one.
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
    /// Thrown when a service the repository depends on (for example the licence service) cannot be reached. Reported as HTTP 503.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ServiceUnavailableException : BackendException
    {
        /// <summary>
        /// A plain string message with no inner exception.
        /// </summary>
        public ServiceUnavailableException(string message)
            : base(message)
        {
        }

        public ServiceUnavailableException(Expression<Func<string>> localizedMessage)
            : base(localizedMessage)
        {
        }

        /// <summary>
        /// The only overload that keeps the causing exception, and it needs the message as an
        /// expression.
        /// </summary>
        public ServiceUnavailableException(Expression<Func<string>> localizedMessage, Exception innerException)
            : base(localizedMessage, innerException)
        {
        }


        protected ServiceUnavailableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Fixed at 503 for every instance, with no per-instance status as StaticContentException
        /// has.
        /// </summary>
        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.ServiceUnavailable;
    }
}
