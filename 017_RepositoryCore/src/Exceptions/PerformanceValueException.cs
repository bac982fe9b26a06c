/*
 * Defines a plain System.Exception subtype for problems with a performance value, with the four
 * standard constructors forwarding unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Core.Exceptions
{
    [Serializable]
    public class PerformanceValueException : Exception
    {
        public PerformanceValueException()
        {
        }

        public PerformanceValueException(string message)
            : base(message)
        {
        }

        public PerformanceValueException(string message,
                                         Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores only what Exception itself serialized, as the type adds no fields.
        /// </summary>
        protected PerformanceValueException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
