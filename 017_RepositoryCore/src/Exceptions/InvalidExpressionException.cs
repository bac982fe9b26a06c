/*
 * Defines the exception for a failure to parse a rules expression, a BackendException whose
 * constructors all forward to the base. It can be built with no arguments, or with a message as a
 * string-returning expression or a LocalizedResource, optionally with an inner exception and an
 * optional data object. A serialization constructor rebuilds it from serialized data.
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
    #region Class Documentation

    /// <summary>
    /// Exception thrown when a rules expression parsing error occurrs.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class InvalidExpressionException : BackendException
    {
        #region Public Constructors

        /// <summary>
        /// Supplies no message or data, leaving both to the base class defaults.
        /// </summary>
        public InvalidExpressionException()
        {
        }

        /// <summary>
        /// The data object, if given, is handed to the base unchanged.
        /// </summary>
        public InvalidExpressionException(Expression<Func<string>> localizedMessage, object dataObject = null)
            : base(localizedMessage, dataObject)
        {
        }

        public InvalidExpressionException(LocalizedResource localizedMessage, object dataObject = null)
            : base(localizedMessage, dataObject)
        {
        }

        public InvalidExpressionException(Expression<Func<string>> localizedMessage, 
                                                         Exception innerException, object dataObject = null)
            : base(localizedMessage, innerException, dataObject)
        {
        }

        public InvalidExpressionException(LocalizedResource localizedMessage,
                                                         Exception innerException, object dataObject = null)
            : base(localizedMessage, innerException, dataObject)
        {
        }

        protected InvalidExpressionException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Reports the parse failure as a client error, 400 Bad Request, by default.
        /// </summary>
        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.BadRequest;

        #endregion
    }

    #endregion
}
