/*
 * Hosts the main REST API as a service. Construction copies node settings; Configure registers the
 * main route set and builds a method limiter from the resulting route mappings. PostInitialize
 * runs the base step, prepares the about resource, sets session-ID hashing with the cluster ID as
 * salt, and then raises Started and sets IsStarted.
 */
using System.Collections.Generic;
using System.Globalization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using Repository.Core.Resource;
using Repository.Core.Resource.Support;

namespace Repository.Core.Services
{
    public class ApiService: Service, IApiService
    {
        private readonly ISystemInformation _systemInformation;
        private readonly bool _isSessionIdHashEnabled ;
        public event System.EventHandler Started;

        public ApiService(IQSLogManager logManager, INodeConfig nodeConfig, ICertSetup certSetup, IRESTEngineFactory restEngineFactory, ISystemInformation systemInformation, ILogMaster logMaster)
            : base(logManager, nodeConfig, certSetup, restEngineFactory, logMaster, RestApiConfigurator.Main.CreateEngine, "API", systemInformation.GetTemporaryFolder())
        {
            _systemInformation = systemInformation;
            _usePerformanceCounters = true;

            _useResponseDuplication = nodeConfig.AppConfig.UseResponseDuplication;
            _isSessionIdHashEnabled = nodeConfig.AppConfig.IsSessionIdHashEnabled;
        }

        public bool IsStarted { get; private set; }

        private void RaiseStartedEvent()
        {
            // Copying the delegate to a local means a handler unsubscribing on another thread
            // cannot null it between the check and the call. IsStarted becomes true only after the
            // handlers return, so handlers still see false.
            var eventHandler = Started;
            eventHandler?.Invoke(this, System.EventArgs.Empty);
            IsStarted = true;
        }

        protected override void PostInitialize()
        {
            base.PostInitialize();

            AboutAPIResource.Initialize(_restEngine.Configuration);

            // Formatting the ID with the invariant culture keeps the salt string the same whatever
            // the machine culture is.
            SessionIdHashingUtil.Instance.SetHashSaltKeyAndHashingFlag(_systemInformation.CentralNode.ServiceCluster.ID.ToString(null, CultureInfo.InvariantCulture), _isSessionIdHashEnabled);

            RaiseStartedEvent();
        }

        protected override void Configure()
        {
            // The predicate reads EnableCustomResource each time it is invoked, not when the
            // dictionary is built.
            RestApiConfigurator.Main.RegisterRoutes(_restEngine, new Dictionary<System.Type, System.Func<bool>>
            {
                {typeof (ICustomResource), () => _nodeConfig.AppConfig.EnableCustomResource}
            });
            // This runs after RegisterRoutes, so the mapping keys passed in include the routes
            // just registered.
            _restEngine.Configuration.MethodLimiter = new NodeMethodLimiter(_systemInformation, _restEngine.Configuration.Routes.Mappings.Keys);
        }
    }
}
