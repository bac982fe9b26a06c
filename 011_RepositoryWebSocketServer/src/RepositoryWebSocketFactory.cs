/*
 * Runs the accept loop of an HTTP listener that turns accepted WebSocket upgrade requests into
 * sessions. Each request passes, in order, a client certificate check, an upgrade check, a proxy
 * and user header check, and the WebSocket handshake. The first step to fail answers with 403,
 * 400, 403 or 500 respectively, and the loop moves on to the next request. A request that passes
 * every step goes to onConnect with its request id and a facade over the HTTP and WebSocket
 * contexts. Non-upgrade and header rejections and accepted handshakes go to the audit log;
 * certificate failures and faults go to the system log.
 */
using System;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

namespace Repository.WebSocketServer
{
    public class RepositoryWebSocketFactory : IRepositoryWebSocketFactory
    {
        /// <summary>
        /// Decides whether the calling service's client certificate is accepted.
        /// </summary>
        private readonly IGarvovexSenseClientCertificateValidator _garvovexSenseClientCertificate;
        private readonly IQSLog _systemLog;
        /// <summary>
        /// Audit-facility logger that records who connected and why a request was refused.
        /// </summary>
        private readonly IQSLog _auditLog;

        public RepositoryWebSocketFactory(IQSLogManager logManager, IGarvovexSenseClientCertificateValidator garvovexSenseClientCertificate)
        {
            _garvovexSenseClientCertificate = garvovexSenseClientCertificate;
            _systemLog = logManager.GetLogger(Facility.Repository, this.GetType());
            _auditLog = logManager.GetLogger(Facility.Audit, this.GetType());
        }

        /// <summary>
        /// Each step is awaited in turn, so requests are handled one at a time and a slow handshake
        /// delays the next accept.
        /// </summary>
        public async Task SetupListenerToAcceptWebSocketAsync(IHttpListenerWrapper listener, Action<Guid, IWebSocketContextFacade> onConnect)
        {
            while (true)
            {
                IHttpListenerContextWrapper context = null;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);

                    // Check if the service is in the trusted list. Async to avoid lock in http.sys to avoid other lock issues.
                    var clientCertificate = await context.Request.GetClientCertificateAsync().ConfigureAwait(false);
                    string statusDescription;
                    Exception validationException;
                    // On failure, the validator's status description is sent with the 403; the
                    // exception, when present, is only logged.
                    if (!_garvovexSenseClientCertificate.ValidateCertificate(clientCertificate, out statusDescription, out validationException))
                    {
                        if (validationException != null)
                        {
                            _systemLog.Info(Format.AsInvariant($"Client certificate validation failed, error={validationException.Message}"));
                        }
                        context.Response.StatusCode = 403;
                        context.Response.StatusDescription = statusDescription;
                        context.Response.Close();
                        continue;
                    }

                    // A plain HTTP request from a client whose certificate passed still gets 400.
                    if (!context.Request.IsWebSocketRequest)
                    {
                        _auditLog.Info(Format.AsInvariant($"Received request was not a websocket upgrade request from client {context.Request.RemoteEndPoint}"));
                        context.Response.StatusCode = 400;
                        context.Response.Close();
                        continue;
                    }

                    // check if the webscoket handshake request is valid
                    if (!IsIncomingSessionValid(context.Request.Headers))
                    {
                        context.Response.StatusCode = 403;
                        context.Response.Close();
                        continue;
                    }

                    IHttpListenerWebSocketContextWrapper webSocketContext;
                    try
                    {
                        // A failure while completing the handshake is answered with 500 and the
                        // loop moves on.
                        webSocketContext = await context.AcceptWebSocketAsync(null).ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        _systemLog.Warn("Error when responding to websocket handshake request", exception);
                        context.Response.StatusCode = 500; // 500 Internal Server Error.
                        context.Response.Close();
                        continue;
                    }

                    try
                    {
                        onConnect(context.Request.RequestID, new WebSocketContextFacade(context, webSocketContext));
                    }
                    catch (Exception exception)
                    {
                        _systemLog.Warn("Error when setting up websocket session", exception);
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }

                    context = null;
                }
                catch (Exception exception)
                {
                    // An exception once the listener is no longer listening ends the loop and
                    // completes the task; any other error is logged and the loop continues.
                    if (listener == null || !listener.IsListening) break;
                    _systemLog.Error("Error while receiving websocket upgrade request", exception);
                    // Closes the response of a request already taken; context is still null when
                    // GetContextAsync itself failed.
                    context?.Response?.Close();
                }
            }
        }

        /// <summary>
        /// Follows the same header rule as the server's ValidateIncomingSession: both headers must
        /// parse. Success is audited with user, directory, proxy id and prefix, and each failing
        /// header logs its own line.
        /// </summary>
        private bool IsIncomingSessionValid(System.Collections.Specialized.NameValueCollection requestHeaders)
        {
            Guid proxyId;
            string proxyPrefix;
            string username;
            string userdirectory;

            var validProxyHeader = HttpConstants.ParseProxyHeaderValue(requestHeaders["X-Garvovex-ProxyId"], out proxyId, out proxyPrefix);
            var validUserHeader = HttpConstants.ParseUserHeaderValue(requestHeaders["X-Garvovex-User"], out username, out userdirectory);

            if (validProxyHeader && validUserHeader)
            {
                _auditLog.Debug(Format.AsInvariant($"Received websocket handshake request for user={username}\\{userdirectory}, proxyId={proxyId}, proxyPrefix={proxyPrefix}"));
                return true;
            }

            if (!validProxyHeader) { _auditLog.Info(Format.AsInvariant($"Invalid or missing proxy header: {"X-Garvovex-ProxyId"}")); }
            if (!validUserHeader) { _auditLog.Info(Format.AsInvariant($"Invalid or missing user header: {"X-Garvovex-User"}")); }

            return false;
        }
    }
}
