// Stand-in for the maker's REST client (Garvovex.Sense.Common.Communication.REST.Client): calls another
// service's REST interface over HTTP(S) with JSON bodies (Newtonsoft), synchronously or with callbacks. A server's
// certificate is trusted when the machine trusts it or when this node's root CA issued it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Garvovex.Sense.Communication.Communication;
using Newtonsoft.Json;

namespace Garvovex.Sense.Common.Communication.REST.Client
{
    public interface IRestResponse
    {
        bool GotResponse { get; }
        HttpStatusCode StatusCode { get; }
        string ReasonPhrase { get; }
        WebHeaderCollection Headers { get; }
        bool GotString { get; }
        string ResponseString { get; }
        bool GotStream { get; }
        Stream ResponseStream { get; }
        bool IsSuccessStatusCode { get; }
    }

    public interface IBaseRESTClient
    {
        Uri BaseUri { get; }

        IRestResponse Get(string path, IDictionary<string, string> headers = null);
        IRestResponse Post(string path, object payload, IDictionary<string, string> headers = null, string contentType = null, bool serialize = true);
        IRestResponse Put(string path, object payload, IDictionary<string, string> headers = null, string contentType = null, bool serialize = true);
        IRestResponse Delete(string path, object payload = null, IDictionary<string, string> headers = null, string contentType = null, bool serialize = true);

        void GetAsync(string path, Action<IRestResponse> onSuccess, Action<Exception> onFailure = null, IDictionary<string, string> headers = null, TimeSpan? timeout = null);
        void PostAsync(string path, object payload, Action<IRestResponse> onSuccess, Action<Exception> onFailure = null);
        /// <summary>Posts on behalf of the caller (its user header); the reply body goes to systemAction as T.</summary>
        void PostAsync<T>(string path, object payload, Action<T> systemAction = null, Action<Exception> systemErrorAction = null, Garvovex.Sense.Common.Communication.REST.Server.ICallContext userContext = null);
        void PutAsync(string path, object payload, Action onSuccess, Action<Exception> onFailure = null);

        object Deserialize(string text, Type type);
        string Serialize(object value);
    }

    public interface IBaseRESTClientFactory
    {
        IBaseRESTClient Create(Uri uri);
        IBaseRESTClient Create(Uri uri, IDictionary<string, string> defaultHeaders);
        IBaseRESTClient Create(Uri uri, GarvovexSenseService service, IDictionary<string, string> defaultHeaders);
        IBaseRESTClient CreateAnonymous(Uri uri);
    }

    public class BaseRestClientFactory : IBaseRESTClientFactory
    {
        /// <summary>The user the service calls other services as.</summary>
        public const string ServiceUserHeaderValue = "UserDirectory=INTERNAL; UserId=sa_repository";

        private readonly Security.Certificates.CertificateFiles _certificateFiles;

        public BaseRestClientFactory(Security.Certificates.CertificateFiles certificateFiles)
        {
            _certificateFiles = certificateFiles;
        }

        public IBaseRESTClient Create(Uri uri) => Create(uri, null);

        public IBaseRESTClient Create(Uri uri, IDictionary<string, string> defaultHeaders) =>
            Create(uri, GarvovexSenseService.Unknown, defaultHeaders);

        public IBaseRESTClient Create(Uri uri, GarvovexSenseService service, IDictionary<string, string> defaultHeaders)
        {
            var headers = new Dictionary<string, string> { { "X-Garvovex-User", ServiceUserHeaderValue } };
            foreach (var header in defaultHeaders ?? new Dictionary<string, string>())
            {
                headers[header.Key] = header.Value;
            }
            return new BaseRESTClient(uri, headers) { TrustedRoot = TrustedRoot };
        }

        /// <summary>
        /// For a node that does not trust this one yet (certificate distribution, node registration): no client
        /// certificate, which this stand-in never presents, so it is the plain client with the service user header
        /// (the receiving node's call context needs a user).
        /// </summary>
        public IBaseRESTClient CreateAnonymous(Uri uri) => Create(uri);

        private X509Certificate2 TrustedRoot() => _certificateFiles.Load(Security.Certificates.CertKind.Root)?.Certificate;
    }

    public class RestResponse : IRestResponse
    {
        public bool GotResponse { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string ReasonPhrase { get; set; }
        public WebHeaderCollection Headers { get; set; } = new WebHeaderCollection();
        public bool GotString => ResponseString != null;
        public string ResponseString { get; set; }
        public bool GotStream => ResponseStream != null;
        public Stream ResponseStream { get; set; }
        public bool IsSuccessStatusCode => (int)StatusCode >= 200 && (int)StatusCode < 300;
    }

    public class BaseRESTClient : IBaseRESTClient
    {
        private readonly IDictionary<string, string> _defaultHeaders;

        public BaseRESTClient(Uri baseUri, IDictionary<string, string> defaultHeaders)
        {
            BaseUri = baseUri;
            _defaultHeaders = defaultHeaders;
        }

        public Uri BaseUri { get; }

        /// <summary>Reads the node's root CA, whose certificates are trusted besides those the machine trusts; asked
        /// only when the machine does not trust a server's certificate.</summary>
        public Func<X509Certificate2> TrustedRoot { get; set; }

        private bool Trusted(X509Certificate certificate, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }
            var root = errors == SslPolicyErrors.RemoteCertificateChainErrors ? TrustedRoot?.Invoke() : null;
            if (root == null)
            {
                return false;
            }
            using (var chain = new X509Chain())
            {
                chain.ChainPolicy.ExtraStore.Add(root);
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                return chain.Build(new X509Certificate2(certificate)) &&
                       chain.ChainElements[chain.ChainElements.Count - 1].Certificate.Thumbprint == root.Thumbprint;
            }
        }

        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(100);

        public IRestResponse Get(string path, IDictionary<string, string> headers = null) => Send("GET", path, null, headers, null, false, null);

        public IRestResponse Post(string path, object payload, IDictionary<string, string> headers = null, string contentType = null, bool serialize = true) =>
            Send("POST", path, payload, headers, contentType, serialize, null);

        public IRestResponse Put(string path, object payload, IDictionary<string, string> headers = null, string contentType = null, bool serialize = true) =>
            Send("PUT", path, payload, headers, contentType, serialize, null);

        public IRestResponse Delete(string path, object payload = null, IDictionary<string, string> headers = null, string contentType = null, bool serialize = true) =>
            Send("DELETE", path, payload, headers, contentType, serialize, null);

        public void GetAsync(string path, Action<IRestResponse> onSuccess, Action<Exception> onFailure = null, IDictionary<string, string> headers = null, TimeSpan? timeout = null)
        {
            RunAsync(() => Send("GET", path, null, headers, null, false, timeout), onSuccess, onFailure);
        }

        public void PostAsync(string path, object payload, Action<IRestResponse> onSuccess, Action<Exception> onFailure = null)
        {
            RunAsync(() => Send("POST", path, payload, null, null, true, null), onSuccess, onFailure);
        }

        public void PostAsync<T>(string path, object payload, Action<T> systemAction = null, Action<Exception> systemErrorAction = null, Garvovex.Sense.Common.Communication.REST.Server.ICallContext userContext = null)
        {
            var headers = userContext?.UserId == null ? null : new Dictionary<string, string>
            {
                { HttpConstants.Headers.USER, $"UserDirectory={userContext.UserDirectory}; UserId={userContext.UserId}" }
            };
            RunAsync(() => Send("POST", path, payload, headers, null, true, null),
                response => systemAction?.Invoke(typeof(T) == typeof(string) ? (T)(object)response.ResponseString : (T)Deserialize(response.ResponseString, typeof(T))),
                systemErrorAction);
        }

        public void PutAsync(string path, object payload, Action onSuccess, Action<Exception> onFailure = null)
        {
            RunAsync(() => Send("PUT", path, payload, null, null, true, null), response => onSuccess?.Invoke(), onFailure);
        }

        public object Deserialize(string text, Type type) => JsonConvert.DeserializeObject(text, type);

        public string Serialize(object value) => JsonConvert.SerializeObject(value);

        private static void RunAsync(Func<IRestResponse> send, Action<IRestResponse> onSuccess, Action<Exception> onFailure)
        {
            Task.Run(() =>
            {
                IRestResponse response;
                try
                {
                    response = send();
                    if (!response.GotResponse || !response.IsSuccessStatusCode)
                        throw new WebException($"REST call failed: {(int)response.StatusCode} {response.ReasonPhrase}");
                }
                catch (Exception ex)
                {
                    onFailure?.Invoke(ex);
                    return;
                }
                onSuccess?.Invoke(response);
            });
        }

        private IRestResponse Send(string method, string path, object payload, IDictionary<string, string> headers, string contentType, bool serialize, TimeSpan? timeout)
        {
            // The path is joined below the base address's own path (e.g. https://host:5050/qss + task/x/start gives
            // /qss/task/x/start); an empty path is the base address itself.
            var request = (HttpWebRequest)WebRequest.Create(string.IsNullOrEmpty(path) ? BaseUri : new Uri(BaseUri.AbsoluteUri.TrimEnd('/') + "/" + path.TrimStart('/')));
            request.Method = method;
            request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => Trusted(certificate, errors);
            request.Timeout = (int)(timeout ?? Timeout).TotalMilliseconds;
            foreach (var header in MergeHeaders(headers))
            {
                request.Headers[header.Key] = header.Value;
            }

            if (payload != null)
            {
                var body = serialize ? Serialize(payload) : payload as string ?? Convert.ToString(payload);
                var bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = contentType ?? "application/json";
                request.ContentLength = bytes.Length;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }

            HttpWebResponse webResponse;
            try
            {
                webResponse = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse errorResponse)
            {
                webResponse = errorResponse;
            }

            using (webResponse)
            using (var reader = new StreamReader(webResponse.GetResponseStream() ?? Stream.Null))
            {
                var text = reader.ReadToEnd();
                return new RestResponse
                {
                    GotResponse = true,
                    StatusCode = webResponse.StatusCode,
                    ReasonPhrase = webResponse.StatusDescription,
                    Headers = webResponse.Headers,
                    ResponseString = text,
                    ResponseStream = new MemoryStream(Encoding.UTF8.GetBytes(text))
                };
            }
        }

        private IDictionary<string, string> MergeHeaders(IDictionary<string, string> headers)
        {
            var merged = new Dictionary<string, string>(_defaultHeaders ?? new Dictionary<string, string>());
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                merged[header.Key] = header.Value;
            }
            return merged;
        }
    }
}
