/*
 * Defines the exception raised when a quota is exceeded, a BackendException with 413 Request
 * Entity Too Large as its default status. It is built from a localized message with an optional
 * inner exception and data object.
 */
using System;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Exceptions
{
    #region Class Documentation
    /// <summary>
    /// Exception thrown when a quota is exceeded.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class QuotaExceededException : BackendException
    {
        #region Public Constructors
        /// <summary>
        /// There is no parameterless constructor, so every instance is built with a message
        /// argument.
        /// </summary>
        public QuotaExceededException(Expression<Func<string>> localizedMessage, object dataObject = null) 
            : base(localizedMessage, dataObject)
        {
        }

        /// <summary>
        /// LocalizedResource is written with its full namespace because Garvovex.Sense.Common
        /// itself is not imported here.
        /// </summary>
        public QuotaExceededException(Garvovex.Sense.Common.LocalizedResource localizedMessage, object dataObject = null)
            : base(localizedMessage, dataObject)
        {
        }

        public QuotaExceededException(Expression<Func<string>> localizedMessage, Exception innerException, object dataObject = null)
            : base(localizedMessage, innerException, dataObject)
        {
        }

        public QuotaExceededException(Garvovex.Sense.Common.LocalizedResource localizedMessage, Exception innerException, object dataObject = null)
            : base(localizedMessage, innerException, dataObject)
        {
        }

        protected QuotaExceededException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Uses 413, marking the request as too large for the server to accept.
        /// </summary>
        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.RequestEntityTooLarge;
        #endregion
    }
    #endregion
}
