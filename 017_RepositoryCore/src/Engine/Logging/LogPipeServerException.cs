/*
 * Wraps any exception that escapes the pipe server's listener thread, so such a failure carries
 * one recognisable type and keeps the cause as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Core.Engine.Logging
{
    [Serializable]
    public class LogPipeServerException : Exception
    {
        public LogPipeServerException()
        {
        }

        public LogPipeServerException(string message) : base(message)
        {
        }

        public LogPipeServerException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Passes a null message, so Message falls back to the default text of Exception and the
        /// cause is kept only in InnerException.
        /// </summary>
        public LogPipeServerException(Exception innerException) : base(null, innerException)
        {
        }

        protected LogPipeServerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
