// Stand-in for the maker's websocket layer over HttpListener (Garvovex.Sense.Common.Communication.Server
// IWebSocketContextFacade, Garvovex.Sense.Communication.Communication.WebSocketContextFacade): an accepted
// System.Net.WebSockets connection read as text messages and written to one message at a time.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Garvovex.Sense.Common.Communication.Server
{
    public interface IWebSocketContextFacade
    {
        /// <summary>The headers of the upgrade request.</summary>
        NameValueCollection Headers { get; }

        /// <summary>Receives until the socket ends: text messages to onMessage, the peer's close (its reason) to
        /// onClose, a failure to onException.</summary>
        void ReceiveAsync(Action<string> onMessage, Action<string> onClose, Action<Exception> onException);

        void SendAsync(string message, Action onSent, Action<Exception> onException);
    }
}

namespace Garvovex.Sense.Communication.Communication
{
    using Garvovex.Sense.Common.Communication.Server;

    public class WebSocketContextFacade : IWebSocketContextFacade
    {
        private readonly WebSocket _webSocket;
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);

        public WebSocketContextFacade(IHttpListenerContextWrapper context, IHttpListenerWebSocketContextWrapper webSocketContext)
        {
            _webSocket = webSocketContext.WebSocket;
            Headers = webSocketContext.Headers ?? context.Request.Headers;
        }

        public NameValueCollection Headers { get; }

        public void ReceiveAsync(Action<string> onMessage, Action<string> onClose, Action<Exception> onException)
        {
            Task.Run(async () =>
            {
                var buffer = new byte[8192];
                var message = new MemoryStream();
                try
                {
                    while (_webSocket.State == WebSocketState.Open)
                    {
                        var result = await _webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            await _webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).ConfigureAwait(false);
                            onClose(result.CloseStatusDescription ?? result.CloseStatus?.ToString() ?? "Closed by client");
                            return;
                        }

                        message.Write(buffer, 0, result.Count);
                        if (result.EndOfMessage)
                        {
                            var text = Encoding.UTF8.GetString(message.ToArray());
                            message.SetLength(0);
                            onMessage(text);
                        }
                    }
                }
                catch (Exception ex)
                {
                    onException(ex);
                }
            });
        }

        public void SendAsync(string message, Action onSent, Action<Exception> onException)
        {
            Task.Run(async () =>
            {
                await _sendLock.WaitAsync().ConfigureAwait(false);
                try
                {
                    var bytes = Encoding.UTF8.GetBytes(message ?? string.Empty);
                    await _webSocket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).ConfigureAwait(false);
                    onSent?.Invoke();
                }
                catch (Exception ex)
                {
                    onException?.Invoke(ex);
                }
                finally
                {
                    _sendLock.Release();
                }
            });
        }
    }
}
