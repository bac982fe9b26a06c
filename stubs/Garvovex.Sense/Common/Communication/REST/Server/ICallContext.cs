// Stand-in for the maker's REST framework: who a call is made for and with which request headers. CallContext
// (Garvovex.Sense.Common.Communication.Server) implements it; the service's UserContext derives from that class.
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.Server;

namespace Garvovex.Sense.Common.Communication.REST.Server
{
    public interface ICallContext
    {
        string UserDirectory { get; }
        string UserId { get; }
        string ProxySession { get; }
        TraceValue TraceValue { get; }
        Garvovex.Sense.Common.Communication.Server.CallContext.ProxyInformation Proxy { get; }
        IHttpListenerRequestWrapper HttpRequest { get; }
        IEnumerable<string> Capabilities { get; }
        string RequestSequenceId { get; }
        string CommandSignature { get; }
        string OriginatorContextId { get; }
        /// <summary>Values a resource method leaves for the reply; the REST engine sends them as response headers.</summary>
        IDictionary<string, string> AdditionalInfo { get; }
        /// <summary>Throws BackendException.Forbidden unless the caller's X-Garvovex-Capabilities lists the capability.</summary>
        void VerifyCapabilityEnabled(string capability);
    }

    /// <summary>Fills the call context of the current lifetime scope from a request.</summary>
    public interface ICallContextInitializer
    {
        void Initialize(string security, TraceValue traceValue, string userDirectory, string userId, Garvovex.Sense.Common.Communication.Server.CallContext.ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string requestSeqId = "", string commandSignature = "", string originatorContextId = "");

        void Initialize(string security, TraceValue traceValue, Garvovex.Sense.Common.Communication.Server.CallContext.ProxyInformation proxy, (string, string, string, IEnumerable<string>) userInfo, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string requestSeqId = "", string commandSignature = "", string originatorContextId = "");

        void Initialize(Garvovex.Sense.Common.Communication.Server.CallContext.CallContextSecurity security, TraceValue traceValue, string userDirectory, string userId, Garvovex.Sense.Common.Communication.Server.CallContext.ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, IEnumerable<string> capabilities = null, string requestSeqId = "", string commandSignature = "", string originatorContextId = "");

        void Initialize(string security, TraceValue traceValue, Garvovex.Sense.Common.Communication.Server.CallContext.ProxyInformation proxy, IHttpListenerRequestWrapper httpRequest = null, string capabilities = null, string originatorContextId = "");
    }
}
