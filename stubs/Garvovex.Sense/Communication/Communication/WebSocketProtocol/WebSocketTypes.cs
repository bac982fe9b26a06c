// Stand-in for the maker's websocket protocol layer (Garvovex.Sense.Communication.Communication.WebSocketProtocol):
// the contracts of a server websocket session and of the factory that accepts sessions on a TCP listener.
using System;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using Garvovex.Sense.Communication.Communication.Header;
using Garvovex.Sense.Communication.Communication.Security;

namespace Garvovex.Sense.Communication.Communication.WebSocketProtocol
{
    public interface IServerWebSocketSession : IDisposable
    {
        IHttpRequestHeaders RequestHeaders { get; }

        /// <summary>Starts receiving: each text message goes to onMessage; a failure or the peer's close to onException.</summary>
        void SetupSubscription(Action<string> onMessage, Action<Exception> onException);

        void SendAsync(string message, Action onSent, Action<Exception> onException);
    }

    public interface IWebSocketFactory
    {
        ISecurityConfigurator SecurityConfigurator { get; }

        /// <summary>
        /// Accepts connections on the started listener until it stops: each upgrade request is checked by validate,
        /// then handed on as a session. certificate (may be null) makes the connections TLS.
        /// </summary>
        void SetupListenerToAcceptWebSocketAsync(TcpListener listener, X509Certificate2 certificate,
            Action<IServerWebSocketSession> onSession, Action<Exception> onException,
            Func<IHttpRequestHeaders, WebSocketUpgradeValidatorResult> validate, Action<string, string> log);
    }

    public class WebSocketUpgradeValidatorResult
    {
        public bool Ok { get; set; }
        public string ErrorMessage { get; set; }
        public int StatusCode { get; set; }
    }

    /// <summary>The connection failed or was closed.</summary>
    [Serializable]
    public class GeneralCommunicationException : Exception
    {
        public GeneralCommunicationException(string message) : base(message)
        {
        }

        public GeneralCommunicationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
