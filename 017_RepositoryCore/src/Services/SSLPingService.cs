using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;
using Repository.Core.Resource;

namespace Repository.Core.Services
{
    /// <summary>
    /// Hosts the ping REST interface under "/ssl", which answers once the service's certificate
    /// is in place.
    /// </summary>
    public class SSLPingService : Service, ISSLPingService
    {
        public SSLPingService(IQSLogManager logManager, INodeConfig nodeConfig, ICertSetup certSetup, IRESTEngineFactory restEngineFactory, ILogMaster logMaster)
            : base(logManager, nodeConfig, certSetup, restEngineFactory, logMaster, RestApiConfigurator.Ping.CreateEngine, "SSL Ping")
        {
        }

        protected override void Configure()
        {
            RestApiConfigurator.Ping.RegisterRoutes(_restEngine);
        }
    }
}
