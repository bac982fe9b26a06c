using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;
using Repository.Core.Resource;

namespace Repository.Core.Services
{
    /// <summary>
    /// Hosts the status REST interface (the service state), started first so other nodes can see
    /// how far this one has come.
    /// </summary>
    public class StatusService : Service, IStatusService
    {
        public StatusService(IQSLogManager logManager, INodeConfig nodeConfig, ICertSetup certSetup, IRESTEngineFactory restEngineFactory, ILogMaster logMaster)
            : base(logManager, nodeConfig, certSetup, restEngineFactory, logMaster, RestApiConfigurator.Status.CreateEngine, "Status")
        {
        }

        protected override void Configure()
        {
            RestApiConfigurator.Status.RegisterRoutes(_restEngine);
        }
    }
}
