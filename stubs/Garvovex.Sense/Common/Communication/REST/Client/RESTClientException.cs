// Stand-in for the maker's Garvovex.Sense.Common.Communication.REST.Client.RESTClientException: a REST call that
// failed, with the transport's exception (a WebException) as its inner exception.
using System;

namespace Garvovex.Sense.Common.Communication.REST.Client
{
    [Serializable]
    public class RESTClientException : Exception
    {
        public RESTClientException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
