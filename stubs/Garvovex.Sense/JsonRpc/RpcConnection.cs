// Stand-in for the maker's Garvovex.Sense.JsonRpc engine client: where the analytics engine listens (ILocation,
// with the user or service the connection is made for), the session, and JSON-RPC requests and responses. The
// analytics engine is not part of this project, so a connection sends nothing: every request ends in an
// EngineUnavailableException naming the engine address, which the callers report like any engine failure.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Communication.Communication.WebSocketProtocol;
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
        public static IWebSocketFactory WebSocketFactory { get; set; }

        public RpcConnection(ILocation location, ISession session)
        {
            Location = location;
            Session = session;
        }

        public ILocation Location { get; }

        public ISession Session { get; }

        protected Task<T> SendAsync<T>(Request request, Func<Response, T> deserialize)
        {
            var completion = new TaskCompletionSource<T>();
            completion.SetException(Unavailable(request));
            return completion.Task;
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

        private Exception Unavailable(Request request)
        {
            return new EngineUnavailableException($"The engine service at {Location.ServerUri} is not available; '{request.Method}' was not sent.");
        }
    }
}
