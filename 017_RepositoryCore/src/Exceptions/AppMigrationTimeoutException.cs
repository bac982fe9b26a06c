/*
 * Defines the exception raised when an app migration runs past its timeout. It is a
 * BackendException subtype whose constructors all forward unchanged to the base. A message comes
 * either as a string-returning expression or as a ready LocalizedResource, with an optional data
 * object and optionally an inner exception, and a protected constructor rebuilds the exception
 * from serialized data.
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
    /// Exception thrown when current app migration exceeds timeout.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class AppMigrationTimeoutException : BackendException
    {
        #region Public Constructors

        /// <summary>
        /// Adds no message or data, so whatever the base class sets for a bare construction
        /// applies.
        /// </summary>
        public AppMigrationTimeoutException()
        {
        }

        public AppMigrationTimeoutException(Expression<Func<string>> localizedMessage, object dataObject = null)
            : base(localizedMessage, dataObject)
        {
        }

        public AppMigrationTimeoutException(LocalizedResource localizedMessage, object dataObject = null)
            : base(localizedMessage, dataObject)
        {
        }

        public AppMigrationTimeoutException(Expression<Func<string>> localizedMessage, 
                                                         Exception innerException, object dataObject = null)
            : base(localizedMessage, innerException, dataObject)
        {
        }

        public AppMigrationTimeoutException(LocalizedResource localizedMessage,
                                                         Exception innerException, object dataObject = null)
            : base(localizedMessage, innerException, dataObject)
        {
        }

        protected AppMigrationTimeoutException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Replaces the base class's default status code with 500 Internal Server Error, unlike the
        /// 400-series codes chosen by most sibling exceptions here.
        /// </summary>
        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.InternalServerError;

        #endregion
    }

    #endregion
}
