/*
 * Carries only a message, plus the constructor used for deserialization; DefaultStatusCode is not
 * overridden, so the reported HTTP status is the base's default.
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
    /// Thrown when no repository serves the requested model type.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class InvalidRepositoryException : BackendException
    {
        /// <summary>
        /// The message goes to BackendException unchanged; there is no inner-exception overload, so
        /// a cause cannot be attached.
        /// </summary>
        public InvalidRepositoryException(string message)
            : base(message)
        {
        }


        protected InvalidRepositoryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
