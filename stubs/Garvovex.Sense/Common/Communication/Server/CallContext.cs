// Stand-in for the maker's HTTP server layer (Garvovex.Sense.Common.Communication.Server.CallContext): the
// per-call context base class (the service's UserContext derives from it), filled by SetContext from the
// request headers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Communication.Communication.Proxy;

namespace Garvovex.Sense.Common.Communication.Server
{
    public class CallContext : ICallContext
    {
        public CallContext()
        {
            TraceValue = new TraceValue();
            Proxy = new ProxyInformation();
            Security = new CallContextSecurity();
            Capabilities = new string[0];
        }

        public string UserDirectory { get; private set; }
        public string UserId { get; private set; }
        public string ProxySession => Proxy?.Session;
        public TraceValue TraceValue { get; private set; }
        public ProxyInformation Proxy { get; private set; }
        public CallContextSecurity Security { get; private set; }
        public IHttpListenerRequestWrapper HttpRequest { get; private set; }
        public IEnumerable<string> Capabilities { get; private set; }
        public string RequestSequenceId { get; private set; }
        public string CommandSignature { get; private set; }
        public string OriginatorContextId { get; private set; }
        public IDictionary<string, string> AdditionalInfo { get; private set; }

        public void SetContext(string security, TraceValue traceValue, string userDirectory, string userId, ProxyInformation proxy,
            IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string requestSeqId = "",
            string commandSignature = "", string originatorContextId = "")
        {
            SetContext(new CallContextSecurity(security), traceValue, userDirectory, userId, proxy, httpRequest,
                HttpConstants.ParseCapabilitiesHeaderValue(capabilities), requestSeqId, commandSignature, originatorContextId);
        }

        public void SetContext(CallContextSecurity security, TraceValue traceValue, string userDirectory, string userId, ProxyInformation proxy,
            IHttpListenerRequestWrapper httpRequest = null, IEnumerable<string> capabilities = null, string requestSeqId = "",
            string commandSignature = "", string originatorContextId = "")
        {
            Security = security ?? new CallContextSecurity();
            TraceValue = traceValue ?? new TraceValue();
            UserDirectory = userDirectory;
            UserId = userId;
            Proxy = proxy ?? new ProxyInformation();
            HttpRequest = httpRequest;
            Capabilities = (capabilities ?? Enumerable.Empty<string>()).ToList();
            RequestSequenceId = requestSeqId;
            CommandSignature = commandSignature;
            OriginatorContextId = originatorContextId;
            AdditionalInfo = new Dictionary<string, string>();
        }

        public void VerifyCapabilityEnabled(string capability)
        {
            if (!Capabilities.Contains(capability, StringComparer.OrdinalIgnoreCase))
            {
                throw BackendException.Forbidden(() => "Capability not enabled: " + capability);
            }
        }

        /// <summary>The X-Garvovex-Security parameters of the call.</summary>
        public class CallContextSecurity : Garvovex.Sense.Common.Communication.REST.Server.CallContext.CallContextSecurity
        {
            public CallContextSecurity(string securityString = null) : base(securityString)
            {
            }
        }

        /// <summary>The proxy a call came through (X-Garvovex-ProxyId, X-Garvovex-ProxySession).</summary>
        public class ProxyInformation
        {
            public ProxyInformation(Guid id = default(Guid), string prefix = null, string session = null, ProxyRouteType routeType = ProxyRouteType.Default)
            {
                Id = id;
                Prefix = prefix;
                Session = session;
                RouteType = routeType;
            }

            public Guid Id { get; }
            public string Prefix { get; }
            public string Session { get; }
            public ProxyRouteType RouteType { get; }

            public static ProxyInformation FromHeaders(NameValueCollection headers)
            {
                HttpConstants.ParseProxyHeaderValue(headers[HttpConstants.Headers.PROXY_ID], out var id, out var prefix, out var routeType);
                return new ProxyInformation(id, prefix, headers[HttpConstants.Headers.PROXY_SESSION], routeType);
            }
        }
    }
}
