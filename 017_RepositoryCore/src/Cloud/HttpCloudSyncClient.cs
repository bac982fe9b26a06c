/*
 * Sends Hawk-signed GET, POST, PUT and DELETE requests for the cloud sync code. Each async method
 * builds the URI with its query parameters, adds headers and content, signs, and then sends. The
 * signature covers method, host, port and path with query, so the URI must be final before
 * signing. Each synchronous method blocks on the Result of its async counterpart. A new handler
 * and HttpClient are created and disposed for every request, so calls share no connection or
 * cookie state.
 */
using System;
using System.Collections.Specialized;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace Repository.Core.Cloud
{
    public class HttpCloudSyncClient : IHttpCloudSyncClient
    {
        /// <summary>
        /// Caller headers are copied one by one, and content is attached only when given. Signing
        /// runs last with the local time, which is converted to UTC for the timestamp, and a fresh
        /// 6-character nonce, so each request gets its own MAC.
        /// </summary>
        private void SetRequestHeadersAndContent(HttpRequestMessage request, HawkCredential credentials, NameValueCollection headers, HttpContent content = null)
        {
            if (headers != null)
            {
                foreach (var key in headers.AllKeys)
                {
                    request.Headers.Add(key, headers[key]);
                }
            }

            if (content != null)
            {
                request.Content = content;
            }

            request.SignRequest(credentials, DateTime.Now, HawkUtility.GetRandomString(6));
        }

        private String BuildUriWithParameters(String endpoint, NameValueCollection parameters)
        {
            // A null or empty collection is replaced by a new one; a non-empty one is the caller's
            // own object and gets the feature entry added to it.
            if (parameters == null || parameters.AllKeys.Length == 0)
            {
                parameters = new NameValueCollection();
            }

            // Needed for sending non-editable scripts
            parameters.Add("feature", "ent-connect");

            var builder = new UriBuilder(endpoint);
            var queryString = HttpUtility.ParseQueryString(builder.Query);
            foreach (string key in parameters.AllKeys)
            {
                queryString[key] = parameters[key];
            }
            builder.Query = queryString.ToString();
            return builder.ToString();
        }

        public HttpResponseMessage GetRest(string endpoint, HawkCredential credentials, NameValueCollection headers = null, NameValueCollection parameters = null)
        {
            // Blocks the calling thread until the async request finishes.
            return GetRestAsync(endpoint, credentials, headers, parameters).Result;
        }

        public async Task<HttpResponseMessage> GetRestAsync(string endpoint, HawkCredential credentials, NameValueCollection headers = null, NameValueCollection parameters = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, BuildUriWithParameters(endpoint, parameters));
            SetRequestHeadersAndContent(request, credentials, headers);
            return await SendAsync(request);
        }

        public HttpResponseMessage PostRest(string endpoint, HawkCredential credentials, HttpContent content, NameValueCollection headers = null, NameValueCollection parameters = null)
        {
            return PostRestAsync(endpoint, credentials, content, headers, parameters).Result;
        }

        public async Task<HttpResponseMessage> PostRestAsync(string endpoint, HawkCredential credentials, HttpContent content, NameValueCollection headers = null, NameValueCollection parameters = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, BuildUriWithParameters(endpoint, parameters));
            SetRequestHeadersAndContent(request, credentials, headers, content);
            return await SendAsync(request);
        }

        public HttpResponseMessage DeleteRest(string endpoint, HawkCredential credentials, NameValueCollection headers, HttpContent content = null, NameValueCollection parameters = null)
        {
            return DeleteRestAsync(endpoint, credentials, headers, content, parameters).Result;
        }

        public async Task<HttpResponseMessage> DeleteRestAsync(string endpoint, HawkCredential credentials, NameValueCollection headers = null, HttpContent content = null, NameValueCollection parameters = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Delete, BuildUriWithParameters(endpoint, parameters));
            SetRequestHeadersAndContent(request, credentials, headers, content);
            return await SendAsync(request);
        }

        public HttpResponseMessage PutRest(string endpoint, HawkCredential credentials, HttpContent content, NameValueCollection headers = null, NameValueCollection parameters = null)
        {
            return PutRestAsync(endpoint, credentials, content, headers, parameters).Result;
        }

        public async Task<HttpResponseMessage> PutRestAsync(string endpoint, HawkCredential credentials, HttpContent content, NameValueCollection headers = null, NameValueCollection parameters = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Put, BuildUriWithParameters(endpoint, parameters));
            SetRequestHeadersAndContent(request, credentials, headers, content);
            return await SendAsync(request);
        }

        private async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            // When the caller set a Cookie header, cookie handling is turned off so that header is
            // sent as given rather than being replaced by the handler's cookie container.
            bool useCookies = !request.Headers.Contains("Cookie");
            using (var handler = new WebRequestHandler {UseCookies = useCookies})
            {
                handler.ServerCertificateValidationCallback = null;
                using (var client = new HttpClient(handler))
                {
                    // The default completion option reads the whole body before returning, so the
                    // content stays readable after the client and handler are disposed.
                    var response = await client.SendAsync(request);
                    return response;
                }
            }
        }
    }
}
