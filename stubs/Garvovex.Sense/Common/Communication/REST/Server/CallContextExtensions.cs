// Stand-in for the maker's REST framework: reading the call context headers of a request (or of a websocket
// handshake) into ICallContextInitializer, and the user kinds the code tells apart.
using System;
using System.Collections.Specialized;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Communication.Communication;

namespace Garvovex.Sense.Common.Communication.REST.Server
{
    public static class CallContextExtensions
    {
        public const string InternalUserDirectory = "INTERNAL";
        public const string AnonymousUserDirectory = "ANONYMOUS";
        public const string ServiceAccountPrefix = "sa_";

        public static bool IsServiceAccount(this string userDirectory, string userId)
        {
            return string.Equals(userDirectory, InternalUserDirectory, StringComparison.OrdinalIgnoreCase)
                   && userId != null && userId.StartsWith(ServiceAccountPrefix, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsAnonymousUser(this string userDirectory, string userId)
        {
            return string.Equals(userDirectory, AnonymousUserDirectory, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsServiceAccount(this ICallContext callContext)
        {
            return IsServiceAccount(callContext.UserDirectory, callContext.UserId);
        }

        public static bool IsAnonymousUser(this ICallContext callContext)
        {
            return IsAnonymousUser(callContext.UserDirectory, callContext.UserId);
        }

        public static void Initialize(this ICallContextInitializer initializer, IHttpListenerRequestWrapper httpRequest)
        {
            Initialize(initializer, httpRequest.Headers, httpRequest);
        }

        public static void Initialize(this ICallContextInitializer initializer, NameValueCollection headers)
        {
            Initialize(initializer, headers, null);
        }

        /// <summary>
        /// X-Garvovex-User "UserDirectory=X; UserId=Y" names the user; without a valid one the user-less overload runs
        /// (which the service refuses). X-Garvovex-Security, -Trace, -ProxyId, -ProxySession, -Capabilities,
        /// -RequestSeqId, -CommandSignature and -OriginatorContextId fill the rest.
        /// </summary>
        private static void Initialize(ICallContextInitializer initializer, NameValueCollection headers, IHttpListenerRequestWrapper httpRequest)
        {
            var security = headers[HttpConstants.Headers.SECURITY] ?? string.Empty;
            var traceValue = new TraceValue(headers[HttpConstants.Headers.TRACE]);
            var proxy = Garvovex.Sense.Common.Communication.Server.CallContext.ProxyInformation.FromHeaders(headers);
            var capabilities = headers[HttpConstants.Headers.CAPABILITIES];
            var requestSeqId = headers[HttpConstants.Headers.REQUEST_SEQ_ID] ?? string.Empty;
            var commandSignature = headers[HttpConstants.Headers.COMMAND_SIGNATURE] ?? string.Empty;
            var originatorContextId = headers[HttpConstants.Headers.ORIGINATOR_CONTEXT_ID] ?? string.Empty;

            if (HttpConstants.ParseUserHeaderValue(headers[HttpConstants.Headers.USER], out var userId, out var userDirectory))
            {
                initializer.Initialize(security, traceValue, userDirectory, userId, proxy, httpRequest, capabilities, requestSeqId, commandSignature, originatorContextId);
            }
            else
            {
                initializer.Initialize(security, traceValue, proxy, httpRequest, capabilities, originatorContextId);
            }
        }
    }
}
