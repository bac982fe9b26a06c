/*
 * REST client for cloud sync offering GET, POST, DELETE and PUT, each as a blocking call returning
 * HttpResponseMessage and as a Task-based async call. Every call takes an endpoint and a
 * HawkCredential, plus optional headers and parameters as NameValueCollections.
 */
using System.Collections.Specialized;
using System.Net.Http;
using System.Threading.Tasks;

namespace Repository.Core.Cloud
{
    public interface IHttpCloudSyncClient
    {
        HttpResponseMessage GetRest(string endpoint, HawkCredential credentials, NameValueCollection headers = null,
            NameValueCollection parameters = null);

        Task<HttpResponseMessage> GetRestAsync(string endpoint, HawkCredential credentials, NameValueCollection headers = null, NameValueCollection parameters = null);

        /// <summary>
        /// POST and PUT require content, while DELETE takes it as an optional argument.
        /// </summary>
        HttpResponseMessage PostRest(string endpoint, HawkCredential credentials, HttpContent content,
            NameValueCollection headers = null,
            NameValueCollection parameters = null);

        Task<HttpResponseMessage> PostRestAsync(string endpoint, HawkCredential credentials, HttpContent content,
            NameValueCollection headers = null,
            NameValueCollection parameters = null);


        /// <summary>
        /// Unlike its async form and the other methods, headers is required here, and content comes
        /// before parameters, so positional arguments must follow this order.
        /// </summary>
        HttpResponseMessage DeleteRest(string endpoint, HawkCredential credentials, NameValueCollection headers,
            HttpContent content = null, NameValueCollection parameters = null);
        Task<HttpResponseMessage> DeleteRestAsync(string endpoint, HawkCredential credentials, NameValueCollection headers = null,
            HttpContent content = null, NameValueCollection parameters = null);
        
        HttpResponseMessage PutRest(string endpoint, HawkCredential credentials, HttpContent content,
            NameValueCollection headers = null,
            NameValueCollection parameters = null);

        Task<HttpResponseMessage> PutRestAsync(string endpoint, HawkCredential credentials, HttpContent content,
            NameValueCollection headers = null,
            NameValueCollection parameters = null);
    }
}
