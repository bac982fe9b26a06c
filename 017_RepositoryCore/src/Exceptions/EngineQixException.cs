/*
 * Wraps an error reported by the engine over its QIX interface as a BackendException that also
 * holds the engine's error parameters string and integer error code. Every public constructor ends
 * in the one taking a LocalizedResource and an inner exception, and both values round-trip through
 * binary serialization. SetLogValues copies them onto an HTTP response wrapper's log fields.
 */
using System;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Exceptions
{
    #region Class Documentation
    /// <summary>
    /// This exception wraps exceptions thrown by the engine when using the QIX interface.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class EngineQixException : BackendException
    {
        #region Public Constructors

        public EngineQixException(Expression<Func<string>> localizedMessage, string errorParameters, int errorCode)
            : this(new LocalizedResource(localizedMessage), null, errorParameters, errorCode)
        {
        }

        public EngineQixException(Expression<Func<string>> localizedMessage, Exception innerException, string errorParameters, int errorCode)
            : this(new LocalizedResource(localizedMessage), innerException, errorParameters, errorCode)
        {
        }

        public EngineQixException(LocalizedResource localizedMessage, string errorParameters, int errorCode)
            : this(localizedMessage, null, errorParameters, errorCode)
        {
        }

        /// <summary>
        /// Expression messages from the other overloads arrive here already wrapped in a
        /// LocalizedResource, with a null inner exception where none was given.
        /// </summary>
        public EngineQixException(LocalizedResource localizedMessage, Exception innerException, string errorParameters, int errorCode)
            : base(localizedMessage, innerException)
        {
            ErrorParameters = errorParameters;
            ErrorCode = errorCode;
        }

        protected EngineQixException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ErrorParameters = info == null ? null : info.GetString("ErrorParameters");
            // Both keys must match those written in GetObjectData; with a null info the parameters
            // become null and the code 0.
            ErrorCode = info == null ? 0 : info.GetInt32("ErrorCode");
        }

        #endregion

        #region Public Properties

        public string ErrorParameters { get; }
        public int ErrorCode { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The HTTP default is 400 Bad Request, independent of the engine's own ErrorCode.
        /// </summary>
        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.BadRequest;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("ErrorParameters", ErrorParameters);
            info.AddValue("ErrorCode", ErrorCode);
        }

        public override void SetLogValues(IHttpListenerResponseWrapper httpResponse)
        {
            // The logged status code is the engine error code rather than the HTTP status, so log
            // entries carry the value passed in at construction.
            httpResponse.LogErrorParameters = ErrorParameters;
            httpResponse.LogStatusCode = ErrorCode;
        }

        #endregion
    }

    #endregion
}
