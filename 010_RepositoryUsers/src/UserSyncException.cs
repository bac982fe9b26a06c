/*
 * Exception type for user sync failures with the usual constructors; the protected one lets a
 * serialized instance be rebuilt from its SerializationInfo.
 */
namespace Repository.Users
{
    using System;
    using System.Runtime.Serialization;
    [Serializable]
    public class UserSyncException : Exception
    {
        public UserSyncException()
        {

        }

        public UserSyncException(string msg)
            : base(msg)
        {

        }

        public UserSyncException(string msg, Exception exception)
            : base(msg, exception)
        {

        }

        protected UserSyncException(SerializationInfo info, StreamingContext streamingContext)
            : base(info, streamingContext)
        {

        }
    }
}
