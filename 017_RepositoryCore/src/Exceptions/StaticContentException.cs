using System;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Exceptions
{
    /// <summary>
    /// Thrown when static content cannot be stored or served, with the HTTP status that says why.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class StaticContentException : BackendException
    {
        private readonly HttpStatusCode _statusCode;

        public StaticContentException(string message, HttpStatusCode statusCode)
            : base(message)
        {
            _statusCode = statusCode;
        }

        protected StaticContentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _statusCode = HttpStatusCode.InternalServerError;
        }

        protected override HttpStatusCode DefaultStatusCode => _statusCode;

        /// <summary>The file's extension is not on the library's white list.</summary>
        public static StaticContentException UnsupportedMediaType()
        {
            return new StaticContentException("The file type is not allowed in this library.", HttpStatusCode.UnsupportedMediaType);
        }

        /// <summary>No static content is stored under the requested path.</summary>
        public static StaticContentException NotFound()
        {
            return new StaticContentException("The requested content was not found.", HttpStatusCode.NotFound);
        }

        /// <summary>The content cannot be sent in a form the request accepts.</summary>
        public static StaticContentException NotAcceptable()
        {
            return new StaticContentException("The content is not available in an accepted encoding.", HttpStatusCode.NotAcceptable);
        }
    }
}
