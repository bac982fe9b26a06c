using System;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Exceptions
{
    /// <summary>
    /// Thrown for an operation this repository does not support, for example a deprecated feature
    /// or a second node in single-node mode.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class UnsupportedRepositoryOperationException : BackendException
    {
        public UnsupportedRepositoryOperationException(string message)
            : base(message)
        {
        }

        protected UnsupportedRepositoryOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.BadRequest;

        public static UnsupportedRepositoryOperationException DeprecatedFeatureException(string feature)
        {
            return new UnsupportedRepositoryOperationException(feature + " is deprecated and no longer supported.");
        }
    }
}
