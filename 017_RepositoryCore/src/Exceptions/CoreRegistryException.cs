/*
 * Defines a serializable exception type with the standard constructors. The protected constructor
 * lets the runtime rebuild an instance during serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Repository.Core.Exceptions
{
    [Serializable]
    public class CoreRegistryException : Exception
    {
        public CoreRegistryException()
        {
        }

        public CoreRegistryException(string message)
            : base(message)
        {
        }

        public CoreRegistryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CoreRegistryException(SerializationInfo info, StreamingContext streamingContext)
            : base(info, streamingContext)
        {
        }
    }
}
