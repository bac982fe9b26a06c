// Stand-in for the maker's Garvovex.Sense.Communication.Communication.DuplicateUserException: a user directory and
// user id that name more than one stored user (409 Conflict).
using System;
using System.Net;
using System.Runtime.Serialization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;

namespace Garvovex.Sense.Communication.Communication
{
    [Serializable]
    public class DuplicateUserException : BackendException
    {
        public DuplicateUserException(LocalizedResource localizedMessage) : base(localizedMessage) { }
        protected DuplicateUserException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.Conflict;
    }
}
