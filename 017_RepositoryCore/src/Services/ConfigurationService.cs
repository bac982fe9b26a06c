/*
 * Hosts the configuration REST API as a service. The base gets the configuration engine factory
 * and the name "Configuration", and Configure registers that configurator's routes on the engine;
 * no temporary folder is passed here.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;
using Repository.Core.Resource;

namespace Repository.Core.Services
{
    public class ConfigurationService : Service, IConfigurationService
    {
        public ConfigurationService(IQSLogManager logManager, INodeConfig nodeConfig, ICertSetup certSetup, IRESTEngineFactory restEngineFactory, ILogMaster logMaster)
            : base(logManager, nodeConfig, certSetup, restEngineFactory, logMaster, RestApiConfigurator.Configuration.CreateEngine, "Configuration")
        {
        }

        protected override void Configure()
        {
            RestApiConfigurator.Configuration.RegisterRoutes(_restEngine);
        }
    }
}
