/*
 * Defines a plain System.Exception subtype for failures while initializing performance counters.
 * Its standard constructors take nothing, a message, a message with an inner exception, or
 * serialization data, each passed straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Core.Exceptions
{
    [Serializable]
    public class PerformanceCounterInitializationException : Exception
    {
        public PerformanceCounterInitializationException()
        {
        }

        public PerformanceCounterInitializationException(string message)
            : base(message)
        {
        }

        public PerformanceCounterInitializationException(string message,
                                                         Exception innerException)
            : base(message, innerException)
        {
        }

        protected PerformanceCounterInitializationException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
