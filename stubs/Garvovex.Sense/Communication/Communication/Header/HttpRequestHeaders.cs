// Stand-in for the maker's Garvovex.Sense.Communication.Communication.Header: the headers of a websocket upgrade
// request as the websocket server reads them.
using System.Collections.Specialized;

namespace Garvovex.Sense.Communication.Communication.Header
{
    public interface IHttpRequestHeaders
    {
        /// <summary>The value of a header (names case-insensitive), or null when absent.</summary>
        string this[string name] { get; }

        NameValueCollection GetNameValueCollection();
    }

    public class HttpRequestHeaders : IHttpRequestHeaders
    {
        private readonly NameValueCollection _headers;

        public HttpRequestHeaders(NameValueCollection headers)
        {
            _headers = new NameValueCollection(System.StringComparer.OrdinalIgnoreCase);
            if (headers != null) _headers.Add(headers);
        }

        public string this[string name] => _headers[name];

        public NameValueCollection GetNameValueCollection()
        {
            return new NameValueCollection(_headers);
        }
    }
}
