/*
 * Defines a serializable exception type with the standard constructors, plus one that wraps an
 * inner exception without a message.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Core.Exceptions
{
    [Serializable]
    public class UserNotFoundException : Exception
    {
        public UserNotFoundException()
        {
        }

        public UserNotFoundException(string message)
            : base(message)
        {
        }

        public UserNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// A null message makes the base Exception supply its default message text.
        /// </summary>
        public UserNotFoundException(Exception innerException)
            : this(null, innerException)
        {
        }

        protected UserNotFoundException(SerializationInfo info, StreamingContext streamingContext)
            : base(info, streamingContext)
        {
        }
    }
}
