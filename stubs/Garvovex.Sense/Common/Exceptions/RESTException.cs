// Stand-in for the maker's Garvovex.Sense.Common.Exceptions.RESTException: a backend exception a REST method throws with
// a plain message.
using System;

namespace Garvovex.Sense.Common.Exceptions
{
    [Serializable]
    public class RESTException : BackendException
    {
        public RESTException(string message)
            : base(message)
        {
        }

        public RESTException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
