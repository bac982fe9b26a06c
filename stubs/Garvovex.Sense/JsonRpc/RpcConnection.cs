// Stand-in for the maker's Garvovex.Sense.JsonRpc engine client: where the analytics engine listens (ILocation,
// with the user or service the connection is made for), the session, and JSON-RPC requests and responses. Each
// request is POSTed as one JSON-RPC 2.0 message to the engine's address (the engine stand-in in stubs/ServiceHosts
// answers there), with the user header and the location's custom headers; an error answer becomes a
// MethodInvocationException, an engine that can't be reached an EngineUnavailableException naming its address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Communication.Communication.WebSocketProtocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Garvovex.Sense.JsonRpc
{
    public interface ILocation
    {
        Uri ServerUri { get; }

        IDictionary<string, string> CustomUserHeaders { get; }

        string UserDirectory { get; }

        string UserId { get; }

        Task AsServiceAsync(GarvovexSenseService service);

        Task AsDirectConnectionAsync(string userDirectory, string userId, string proxySession = null, string proxy = null);
    }

    public class Location : ILocation
    {
        private Location(Uri serverUri)
        {
            ServerUri = serverUri;
        }

        public static ILocation FromUri(Uri serverUri) => new Location(serverUri);

        public Uri ServerUri { get; }

        public IDictionary<string, string> CustomUserHeaders { get; } = new Dictionary<string, string>();

        public string UserDirectory { get; private set; }

        public string UserId { get; private set; }

        public Task AsServiceAsync(GarvovexSenseService service)
        {
            UserDirectory = "INTERNAL";
            UserId = "sa_" + service.ToString().ToLowerInvariant();
            return Task.FromResult(0);
        }

        public Task AsDirectConnectionAsync(string userDirectory, string userId, string proxySession = null, string proxy = null)
        {
            UserDirectory = userDirectory;
            UserId = userId;
            if (proxySession != null)
                CustomUserHeaders["X-Garvovex-ProxySession"] = proxySession;
            if (proxy != null)
                CustomUserHeaders["X-Garvovex-Proxy"] = proxy;
            return Task.FromResult(0);
        }
    }

    public interface ISession
    {
        string Id { get; }
    }

    public class Session : ISession
    {
        public Session(string id)
        {
            Id = id;
        }

        public static ISession Random => new Session(Guid.NewGuid().ToString("N"));

        public string Id { get; }
    }

    public class Request
    {
        public Request(int handle, string method, string id, object[] parameters)
        {
            Handle = handle;
            Method = method;
            Id = id;
            Parameters = parameters;
        }

        public int Handle { get; }
        public string Method { get; }
        public string Id { get; }
        public object[] Parameters { get; }
    }

    public class Response
    {
        public JObject Result { get; set; }

        public JObject Error { get; set; }
    }

    public class EngineUnavailableException : Exception
    {
        public EngineUnavailableException(string message) : base(message)
        {
        }
    }

    /// <summary>The error an engine method reports: a code (400, 403, 404 ...), a message and the offending parameter.</summary>
    public class InvocationError
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public string Parameter { get; set; }
    }

    public class MethodInvocationException : Exception
    {
        public MethodInvocationException(InvocationError invocationError, Exception innerException = null)
            : base(invocationError?.Message, innerException)
        {
            InvocationError = invocationError;
        }

        public InvocationError InvocationError { get; }
    }

    public interface IRpcConnection : IDisposable
    {
        ILocation Location { get; }
        ISession Session { get; }
    }

    public class RpcConnection : IRpcConnection
    {
        private static int _lastId;

        public static IWebSocketFactory WebSocketFactory { get; set; }

        public RpcConnection(ILocation location, ISession session)
        {
            Location = location;
            Session = session;
        }

        public ILocation Location { get; }

        public ISession Session { get; }

        protected async Task<T> SendAsync<T>(Request request, Func<Response, T> deserialize)
        {
            var message = JsonConvert.SerializeObject(new
            {
                jsonrpc = "2.0",
                id = request.Id ?? Interlocked.Increment(ref _lastId).ToString(),
                handle = request.Handle,
                method = request.Method,
                @params = request.Parameters
            });
            var web = (HttpWebRequest)WebRequest.Create(Location.ServerUri);
            web.Method = "POST";
            web.ContentType = "application/json";
            // The node's root CA is one the user's store trusts (Mono's chain reads it, its TLS layer does not).
            web.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None ||
                new X509Chain { ChainPolicy = { RevocationMode = X509RevocationMode.NoCheck } }.Build(new X509Certificate2(certificate));
            web.Headers["X-Garvovex-User"] = $"UserDirectory={Location.UserDirectory}; UserId={Location.UserId}";
            foreach (var header in Location.CustomUserHeaders)
                web.Headers[header.Key] = header.Value;
            JObject answer;
            try
            {
                var body = Encoding.UTF8.GetBytes(message);
                using (var stream = await web.GetRequestStreamAsync().ConfigureAwait(false))
                    stream.Write(body, 0, body.Length);
                using (var response = await web.GetResponseAsync().ConfigureAwait(false))
                using (var reader = new StreamReader(response.GetResponseStream()))
                    answer = JObject.Parse(reader.ReadToEnd());
            }
            catch (WebException ex)
            {
                throw new EngineUnavailableException($"The engine service at {Location.ServerUri} is not available; '{request.Method}' failed: {ex.Message}");
            }
            var result = new Response { Result = answer["result"] as JObject, Error = answer["error"] as JObject };
            if (result.Error != null)
                throw new MethodInvocationException(result.Error.ToObject<InvocationError>());
            return deserialize(result);
        }

        protected Task SendAsync(Request request)
        {
            return SendAsync<object>(request, response => null);
        }

        protected T Deserialize<T>(Response response, string name)
        {
            var value = response?.Result?[name];
            return value == null ? default(T) : value.ToObject<T>();
        }

        public void Dispose()
        {
        }
    }
}
