// Stand-in for the maker's HTTP server layer: thrown for a listener port outside 1..65535.
using System;
using System.Runtime.Serialization;

namespace Garvovex.Sense.Common.Communication.Server
{
    [Serializable]
    public class InvalidPortNumberException : ArgumentOutOfRangeException
    {
        public InvalidPortNumberException() : base("port", "The port number must be between 1 and 65535.") { }
        public InvalidPortNumberException(string message) : base("port", message) { }
        protected InvalidPortNumberException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
