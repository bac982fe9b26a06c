/*
 * Declares a serializable exception type whose four public constructors and one protected
 * serialization constructor all forward to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Garvovex.Sense.UserDirectoryConnector.Exceptions
{
    [Serializable]
    public class InvalidLdapPathException : Exception
    {
        public InvalidLdapPathException()
            : base()
        {
        }

        public InvalidLdapPathException(string message)
            : base(message)
        {
        }

        public InvalidLdapPathException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Passes a null message, so Exception supplies its default message while still keeping the
        /// inner exception.
        /// </summary>
        public InvalidLdapPathException(Exception innerException)
            : base(null, innerException)
        {
        }

        protected InvalidLdapPathException(SerializationInfo info, StreamingContext streamingContext)
            : base(info, streamingContext)
        {
        }
    }
}
