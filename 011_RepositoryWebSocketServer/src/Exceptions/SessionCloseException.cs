/*
 * Exception a message handler can throw to end its websocket session; the session logs it and
 * closes, using the exception's message as the reason. The protected constructor supports
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.WebSocketServer.Exceptions
{
    [Serializable]
    public class SessionCloseException : Exception
    {
        public SessionCloseException()
        {
        }

        public SessionCloseException(string message) : base(message)
        {
        }

        public SessionCloseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SessionCloseException(SerializationInfo info, StreamingContext streamingContext) : base(info, streamingContext)
        {
        }
    }
}
