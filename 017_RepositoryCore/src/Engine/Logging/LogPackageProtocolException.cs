/*
 * Signals that a log package from the engine did not match the expected byte layout, or that
 * reading it from the pipe failed. The parsers throw it, and LogPipeServer catches it for each
 * message. The serialization constructor supports the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Core.Engine.Logging
{
    [Serializable]
    public class LogPackageProtocolException : Exception
    {
        public LogPackageProtocolException()
        {
        }

        public LogPackageProtocolException(string message): base(message)
        {
        }

        public LogPackageProtocolException(string message, Exception innerException):base(message, innerException)
        {
        }

        protected LogPackageProtocolException(SerializationInfo serializationInfo, StreamingContext streamingContext): base(serializationInfo, streamingContext)
        {
        }
    }
}
