/*
 * Declares a serializable exception type whose four public constructors and one protected
 * serialization constructor all forward to Exception without adding state.
 */
using System;
using System.Runtime.Serialization;

namespace Garvovex.Sense.UserDirectoryConnector.Exceptions
{
    [Serializable]
    public class InvalidUserInputException : Exception
    {
        public InvalidUserInputException()
            : base()
        {
        }

        public InvalidUserInputException(string message)
            : base(message)
        {
        }

        public InvalidUserInputException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Passes a null message, so Exception falls back to its default message text and keeps the
        /// given inner exception.
        /// </summary>
        public InvalidUserInputException(Exception innerException)
            : base(null, innerException)
        {
        }

        protected InvalidUserInputException(SerializationInfo info, StreamingContext streamingContext)
            : base(info, streamingContext)
        {
        }
    }
}
