using System;
using System.Net;
using System.Runtime.Serialization;

namespace Garvovex.Sense.UserDirectoryConnector.Exceptions
{
    /// <summary>
    /// Thrown by a connector for an error the host passes on to its caller with the given status
    /// code and localized text.
    /// </summary>
    [Serializable]
    public class UdcException : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }
        public UdcLocalizedResource LocalizedResource { get; private set; }

        public UdcException(HttpStatusCode statusCode, UdcLocalizedResource localizedResource, Exception innerException = null)
            : base(null, innerException)
        {
            StatusCode = statusCode;
            LocalizedResource = localizedResource;
        }

        protected UdcException(SerializationInfo info, StreamingContext streamingContext)
            : base(info, streamingContext)
        {
        }
    }
}
