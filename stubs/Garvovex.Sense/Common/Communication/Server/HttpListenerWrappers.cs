// Stand-in for the maker's HTTP server layer (Garvovex.Sense.Common.Communication.Server): thin wrappers over
// System.Net.HttpListener's request, response, context and listener, as the resource and static-content code use them.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Garvovex.Sense.Common.Communication.Server
{
    public interface IHttpListenerRequestWrapper
    {
        string HttpMethod { get; }
        NameValueCollection Headers { get; }
        NameValueCollection QueryString { get; }
        string RawUrl { get; }
        Uri Url { get; }
        Stream InputStream { get; }
        string ContentType { get; }
        string[] UserLanguages { get; }
        IPEndPoint RemoteEndPoint { get; }
        bool IsWebSocketRequest { get; }
        Guid RequestID { get; }
        /// <summary>Actions that run once the reply has been sent.</summary>
        IHttpRequestContext Context { get; }
        Task<X509Certificate2> GetClientCertificateAsync();
    }

    public interface IHttpRequestContext
    {
        void AddDisposeAction(Action action);
    }

    /// <summary>Runs the actions added for a request when the request's handling is over.</summary>
    public class HttpRequestContext : IHttpRequestContext, IDisposable
    {
        private readonly System.Collections.Generic.List<Action> _disposeActions = new System.Collections.Generic.List<Action>();

        public void AddDisposeAction(Action action)
        {
            lock (_disposeActions) _disposeActions.Add(action);
        }

        public void Dispose()
        {
            Action[] actions;
            lock (_disposeActions)
            {
                actions = _disposeActions.ToArray();
                _disposeActions.Clear();
            }
            foreach (var action in actions) action();
        }
    }

    public interface IHttpListenerResponseWrapper
    {
        int StatusCode { get; set; }
        string StatusDescription { get; set; }
        WebHeaderCollection Headers { get; }
        string ContentType { get; set; }
        long ContentLength64 { get; set; }
        Stream OutputStream { get; }
        /// <summary>Extra values written to the request log (not sent to the client).</summary>
        string LogErrorParameters { get; set; }
        int LogStatusCode { get; set; }
        void Close();
    }

    public class HttpListenerRequestWrapper : IHttpListenerRequestWrapper
    {
        private readonly HttpListenerRequest _request;

        public HttpListenerRequestWrapper(HttpListenerRequest request)
        {
            _request = request;
        }

        public string HttpMethod => _request.HttpMethod;
        public NameValueCollection Headers => _request.Headers;
        public NameValueCollection QueryString => _request.QueryString;
        public string RawUrl => _request.RawUrl;
        public Uri Url => _request.Url;
        public Stream InputStream => _request.InputStream;
        public string ContentType => _request.ContentType;
        public string[] UserLanguages => _request.UserLanguages;
        public IPEndPoint RemoteEndPoint => _request.RemoteEndPoint;
        /// <summary>Read from the headers too: Mono's HttpListener never reports (nor accepts) websocket upgrades.</summary>
        public bool IsWebSocketRequest => _request.IsWebSocketRequest
            || (string.Equals(_request.HttpMethod, "GET", StringComparison.OrdinalIgnoreCase)
                && string.Equals(_request.Headers["Upgrade"], "websocket", StringComparison.OrdinalIgnoreCase)
                && (_request.Headers["Connection"] ?? string.Empty).IndexOf("upgrade", StringComparison.OrdinalIgnoreCase) >= 0);
        public HttpRequestContext Context { get; } = new HttpRequestContext();
        IHttpRequestContext IHttpListenerRequestWrapper.Context => Context;
        public Guid RequestID => _request.RequestTraceIdentifier == Guid.Empty ? (_requestId == Guid.Empty ? (_requestId = Guid.NewGuid()) : _requestId) : _request.RequestTraceIdentifier;
        private Guid _requestId;

        public Task<X509Certificate2> GetClientCertificateAsync()
        {
            return _request.IsSecureConnection ? _request.GetClientCertificateAsync() : Task.FromResult<X509Certificate2>(null);
        }
    }

    public class HttpListenerResponseWrapper : IHttpListenerResponseWrapper
    {
        private readonly HttpListenerResponse _response;

        public HttpListenerResponseWrapper(HttpListenerResponse response)
        {
            _response = response;
        }

        public int StatusCode { get => _response.StatusCode; set => _response.StatusCode = value; }
        public string StatusDescription { get => _response.StatusDescription; set => _response.StatusDescription = value; }
        public WebHeaderCollection Headers => _response.Headers;
        public string ContentType { get => _response.ContentType; set => _response.ContentType = value; }
        public long ContentLength64 { get => _response.ContentLength64; set => _response.ContentLength64 = value; }
        public Stream OutputStream => _response.OutputStream;
        public string LogErrorParameters { get; set; }
        public int LogStatusCode { get; set; }
        public bool IsClosed { get; private set; }

        public void Close()
        {
            if (IsClosed) return;
            IsClosed = true;
            try
            {
                _response.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            catch (HttpListenerException)
            {
            }
        }
    }

    public interface IHttpListenerContextWrapper
    {
        IHttpListenerRequestWrapper Request { get; }
        IHttpListenerResponseWrapper Response { get; }
        Task<IHttpListenerWebSocketContextWrapper> AcceptWebSocketAsync(string subProtocol);
    }

    public interface IHttpListenerWebSocketContextWrapper
    {
        WebSocket WebSocket { get; }
        NameValueCollection Headers { get; }
    }

    public class HttpListenerContextWrapper : IHttpListenerContextWrapper
    {
        private readonly HttpListenerContext _context;

        public HttpListenerContextWrapper(HttpListenerContext context)
        {
            _context = context;
            Request = new HttpListenerRequestWrapper(context.Request);
            Response = new HttpListenerResponseWrapper(context.Response);
        }

        public IHttpListenerRequestWrapper Request { get; }
        public IHttpListenerResponseWrapper Response { get; }

        public async Task<IHttpListenerWebSocketContextWrapper> AcceptWebSocketAsync(string subProtocol)
        {
            var webSocketContext = await _context.AcceptWebSocketAsync(subProtocol).ConfigureAwait(false);
            return new HttpListenerWebSocketContextWrapper(webSocketContext);
        }

        private class HttpListenerWebSocketContextWrapper : IHttpListenerWebSocketContextWrapper
        {
            public HttpListenerWebSocketContextWrapper(HttpListenerWebSocketContext context)
            {
                WebSocket = context.WebSocket;
                Headers = context.Headers;
            }

            public WebSocket WebSocket { get; }
            public NameValueCollection Headers { get; }
        }
    }

    public interface IHttpListenerWrapper : IDisposable
    {
        HttpListenerPrefixCollection Prefixes { get; }
        bool IsListening { get; }
        void Start();
        void Stop();
        Task<IHttpListenerContextWrapper> GetContextAsync();
    }

    /// <summary>
    /// An HttpListener whose prefixes pass through <see cref="ListenerSettings"/> when it starts, so a setting
    /// can move it to another host or to plain http.
    /// </summary>
    public class HttpListenerWrapper : IHttpListenerWrapper
    {
        private readonly HttpListener _listener = new HttpListener();

        public HttpListenerPrefixCollection Prefixes => _listener.Prefixes;
        public bool IsListening => _listener.IsListening;

        public void Start()
        {
            foreach (var prefix in new System.Collections.Generic.List<string>(_listener.Prefixes))
            {
                var adjusted = ListenerSettings.AdjustPrefix(prefix);
                if (adjusted != prefix)
                {
                    _listener.Prefixes.Remove(prefix);
                    _listener.Prefixes.Add(adjusted);
                }
            }
            _listener.Start();
        }

        public void Stop()
        {
            if (_listener.IsListening) _listener.Stop();
        }

        public async Task<IHttpListenerContextWrapper> GetContextAsync()
        {
            return new HttpListenerContextWrapper(await _listener.GetContextAsync().ConfigureAwait(false));
        }

        public void Dispose()
        {
            ((IDisposable)_listener).Dispose();
        }
    }
}
