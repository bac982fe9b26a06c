// Stand-in for the maker's websocket protocol layer: a small RFC 6455 server over TcpListener (handshake, text
// frames, fragments, ping/pong, close), optionally inside TLS.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Garvovex.Sense.Communication.Communication.Header;
using Garvovex.Sense.Communication.Communication.Security;

namespace Garvovex.Sense.Communication.Communication.WebSocketProtocol
{
    public class WebSocketFactory : IWebSocketFactory
    {
        private const string Rfc6455Guid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

        public WebSocketFactory() : this(new SecurityConfigurator())
        {
        }

        public WebSocketFactory(ISecurityConfigurator securityConfigurator)
        {
            SecurityConfigurator = securityConfigurator;
        }

        public ISecurityConfigurator SecurityConfigurator { get; }

        public void SetupListenerToAcceptWebSocketAsync(TcpListener listener, X509Certificate2 certificate,
            Action<IServerWebSocketSession> onSession, Action<Exception> onException,
            Func<IHttpRequestHeaders, WebSocketUpgradeValidatorResult> validate, Action<string, string> log)
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        // The listener was stopped (or failed): no more connections.
                        onException?.Invoke(ex);
                        return;
                    }

                    var _ = Task.Run(() => Accept(client, certificate, onSession, onException, validate, log));
                }
            });
        }

        private static void Accept(TcpClient client, X509Certificate2 certificate, Action<IServerWebSocketSession> onSession,
            Action<Exception> onException, Func<IHttpRequestHeaders, WebSocketUpgradeValidatorResult> validate, Action<string, string> log)
        {
            try
            {
                Stream stream = client.GetStream();
                if (certificate != null)
                {
                    var ssl = new SslStream(stream, false);
                    ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
                    stream = ssl;
                }

                var headers = ReadRequestHeaders(stream, out var requestLine);
                log?.Invoke("WebSocketFactory", "Upgrade request: " + requestLine);
                var key = headers["Sec-WebSocket-Key"];
                if (string.IsNullOrEmpty(key) || !string.Equals(headers["Upgrade"], "websocket", StringComparison.OrdinalIgnoreCase))
                {
                    WriteStatus(stream, 400, "Not a websocket upgrade request");
                    client.Close();
                    return;
                }

                var requestHeaders = new HttpRequestHeaders(headers);
                var result = validate?.Invoke(requestHeaders) ?? new WebSocketUpgradeValidatorResult { Ok = true };
                if (!result.Ok)
                {
                    WriteStatus(stream, result.StatusCode == 0 ? 400 : result.StatusCode, result.ErrorMessage);
                    client.Close();
                    return;
                }

                string accept;
                using (var sha1 = SHA1.Create())
                {
                    accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key.Trim() + Rfc6455Guid)));
                }
                var response = "HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n";
                var bytes = Encoding.ASCII.GetBytes(response);
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();

                onSession(new ServerWebSocketSession(client, stream, requestHeaders));
            }
            catch (Exception ex)
            {
                client.Close();
                onException?.Invoke(ex);
            }
        }

        private static NameValueCollection ReadRequestHeaders(Stream stream, out string requestLine)
        {
            var buffer = new StringBuilder();
            var one = new byte[1];
            while (!buffer.ToString().EndsWith("\r\n\r\n", StringComparison.Ordinal))
            {
                if (stream.Read(one, 0, 1) != 1) throw new GeneralCommunicationException("Connection closed during the handshake");
                buffer.Append((char)one[0]);
                if (buffer.Length > 65536) throw new GeneralCommunicationException("Handshake request too large");
            }

            var lines = buffer.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            requestLine = lines.Length > 0 ? lines[0] : string.Empty;
            var headers = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            for (var i = 1; i < lines.Length; i++)
            {
                var colon = lines[i].IndexOf(':');
                if (colon > 0) headers.Add(lines[i].Substring(0, colon).Trim(), lines[i].Substring(colon + 1).Trim());
            }
            return headers;
        }

        private static void WriteStatus(Stream stream, int statusCode, string message)
        {
            var body = Encoding.UTF8.GetBytes(message ?? string.Empty);
            var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + statusCode + " " + (statusCode == 403 ? "Forbidden" : "Bad Request")
                + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }

    public sealed class ServerWebSocketSession : IServerWebSocketSession
    {
        private readonly TcpClient _client;
        private readonly Stream _stream;
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        private int _disposed;

        public ServerWebSocketSession(TcpClient client, Stream stream, IHttpRequestHeaders requestHeaders)
        {
            _client = client;
            _stream = stream;
            RequestHeaders = requestHeaders;
        }

        public IHttpRequestHeaders RequestHeaders { get; }

        public void SetupSubscription(Action<string> onMessage, Action<Exception> onException)
        {
            new Thread(() => ReceiveLoop(onMessage, onException)) { IsBackground = true, Name = "WebSocketSession" }.Start();
        }

        private void ReceiveLoop(Action<string> onMessage, Action<Exception> onException)
        {
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    var head = ReadExactly(2);
                    var fin = (head[0] & 0x80) != 0;
                    var opcode = head[0] & 0x0F;
                    var masked = (head[1] & 0x80) != 0;
                    long length = head[1] & 0x7F;
                    if (length == 126)
                    {
                        var ext = ReadExactly(2);
                        length = (ext[0] << 8) | ext[1];
                    }
                    else if (length == 127)
                    {
                        var ext = ReadExactly(8);
                        length = 0;
                        for (var i = 0; i < 8; i++) length = (length << 8) | ext[i];
                    }
                    var mask = masked ? ReadExactly(4) : null;
                    var payload = ReadExactly(checked((int)length));
                    if (mask != null)
                    {
                        for (var i = 0; i < payload.Length; i++) payload[i] ^= mask[i % 4];
                    }

                    switch (opcode)
                    {
                        case 0x8: // close: answer it and end the session
                            SendFrame(0x8, payload);
                            throw new GeneralCommunicationException("The websocket was closed by the client");
                        case 0x9: // ping
                            SendFrame(0xA, payload);
                            continue;
                        case 0xA: // pong
                            continue;
                    }

                    message.Write(payload, 0, payload.Length);
                    if (fin)
                    {
                        var text = Encoding.UTF8.GetString(message.ToArray());
                        message.SetLength(0);
                        onMessage(text);
                    }
                }
            }
            catch (Exception ex)
            {
                if (Volatile.Read(ref _disposed) != 0) return;
                onException(ex as GeneralCommunicationException ?? new GeneralCommunicationException(ex.Message, ex));
            }
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = _stream.Read(buffer, read, count - read);
                if (n <= 0) throw new GeneralCommunicationException("The websocket connection was lost");
                read += n;
            }
            return buffer;
        }

        public void SendAsync(string message, Action onSent, Action<Exception> onException)
        {
            Task.Run(() =>
            {
                try
                {
                    SendFrame(0x1, Encoding.UTF8.GetBytes(message ?? string.Empty));
                    onSent?.Invoke();
                }
                catch (Exception ex)
                {
                    onException?.Invoke(ex as GeneralCommunicationException ?? new GeneralCommunicationException(ex.Message, ex));
                }
            });
        }

        private void SendFrame(int opcode, byte[] payload)
        {
            var frame = new MemoryStream();
            frame.WriteByte((byte)(0x80 | opcode));
            if (payload.Length < 126)
            {
                frame.WriteByte((byte)payload.Length);
            }
            else if (payload.Length <= ushort.MaxValue)
            {
                frame.WriteByte(126);
                frame.WriteByte((byte)(payload.Length >> 8));
                frame.WriteByte((byte)payload.Length);
            }
            else
            {
                frame.WriteByte(127);
                for (var i = 7; i >= 0; i--) frame.WriteByte((byte)((long)payload.Length >> (8 * i)));
            }
            frame.Write(payload, 0, payload.Length);

            _sendLock.Wait();
            try
            {
                _stream.Write(frame.ToArray(), 0, (int)frame.Length);
                _stream.Flush();
            }
            finally
            {
                _sendLock.Release();
            }
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref _disposed, 1) != 0) return;
            try
            {
                SendFrame(0x8, new byte[0]);
            }
            catch (Exception)
            {
                // The connection is already gone.
            }
            _client.Close();
        }
    }
}
