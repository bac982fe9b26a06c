/*
 * Sets up a REST service named "Test": the base Service receives Test.CreateEngine to build its
 * engine, and Configure adds Test's routes to the resulting _restEngine.
 */
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;

namespace Repository.Core.Services
{
    public class TestService : Service, ITestService
    {
        public TestService(IQSLogManager logManager, INodeStaticInfo nodeInfo, ICertSetup certSetup, IRESTEngineFactory restEngineFactory, ILogMaster logMaster)
            : base(logManager, nodeInfo, certSetup, restEngineFactory, logMaster, Test.CreateEngine, "Test")
        {

        }

        protected override void Configure()
        {
            Test.RegisterRoutes( _restEngine );
        }
    }
}
