/*
 * Defines the exception raised when the server cannot store an entity, a BackendException whose
 * constructors forward straight to the base. It can be built with no arguments, from a message as
 * an expression or LocalizedResource with an optional inner exception and data object, or from
 * serialized data.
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
    /// Exception thrown when the server fails to store an entity.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class PersistenceFailedException : BackendException
    {
        #region Public Constructors

        /// <summary>
        /// Leaves the message and data to the base class defaults.
        /// </summary>
        public PersistenceFailedException()
        {
        }

        public PersistenceFailedException(Expression<Func<string>> localizedMessage, object dataObject = null)
            : base(localizedMessage, dataObject)
        {
        }

        public PersistenceFailedException(LocalizedResource localizedMessage, object dataObject = null)
            : base(localizedMessage, dataObject)
        {
        }

        /// <summary>
        /// The inner exception is passed through, so the underlying storage error stays attached.
        /// </summary>
        public PersistenceFailedException(Expression<Func<string>> localizedMessage, 
                                                         Exception innerException, object dataObject = null)
            : base(localizedMessage, innerException, dataObject)
        {
        }

        public PersistenceFailedException(LocalizedResource localizedMessage,
                                                         Exception innerException, object dataObject = null)
            : base(localizedMessage, innerException, dataObject)
        {
        }

        protected PersistenceFailedException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Sets the default status to 400 Bad Request; the app migration timeout uses 500 instead.
        /// </summary>
        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.BadRequest;
        #endregion
    }
    #endregion
}
