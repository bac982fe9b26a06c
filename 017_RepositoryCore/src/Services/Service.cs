using System;
using Garvovex.Sense.Common.Communication.REST.Configuration;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;

namespace Repository.Core.Services
{
    /// <summary>
    /// A REST interface of the service: Initialize creates its engine through the group's
    /// CreateEngine, lets the subclass map its routes in Configure, starts listening and then
    /// calls PostInitialize; Terminate stops and disposes the engine.
    /// </summary>
    public abstract class Service
    {
        private readonly Func<IRESTEngineFactory, string, string, IRESTEngine> _createEngine;
        private readonly IRESTEngineFactory _restEngineFactory;
        private readonly string _temporaryPath;
        private readonly object _lock = new object();

        protected readonly IQSLog _log;
        protected readonly INodeConfig _nodeConfig;
        protected readonly ICertSetup _certSetup;
        protected readonly ILogMaster _logMaster;
        protected readonly string _name;
        protected IRESTEngine _restEngine;
        protected bool _usePerformanceCounters;
        protected bool _useResponseDuplication;

        protected Service(IQSLogManager logManager, INodeConfig nodeConfig, ICertSetup certSetup, IRESTEngineFactory restEngineFactory, ILogMaster logMaster,
            Func<IRESTEngineFactory, string, string, IRESTEngine> createEngine, string name, string temporaryPath = null)
        {
            _log = logManager.GetLogger(Facility.Service, GetType());
            _nodeConfig = nodeConfig;
            _certSetup = certSetup;
            _restEngineFactory = restEngineFactory;
            _logMaster = logMaster;
            _createEngine = createEngine;
            _name = name;
            _temporaryPath = temporaryPath;
        }

        public void Initialize()
        {
            lock (_lock)
            {
                if (_restEngine != null)
                    return;

                _log.Info($"Starting {_name} service..");
                _restEngine = _createEngine(_restEngineFactory, _name, _temporaryPath);
                Configure();
                _restEngine.Start();
                _log.Info($"{_name} service listening on port {_restEngine.Port}, path {_restEngine.BasePath}");
            }

            PostInitialize();
        }

        public virtual void Terminate()
        {
            lock (_lock)
            {
                if (_restEngine == null)
                    return;

                _log.Info($"Stopping {_name} service..");
                _restEngine.Stop();
                _restEngine.Dispose();
                _restEngine = null;
            }
        }

        /// <summary>
        /// Maps the interface's routes on the newly created engine, before it starts.
        /// </summary>
        protected abstract void Configure();

        /// <summary>
        /// Runs once the engine listens.
        /// </summary>
        protected virtual void PostInitialize()
        {
        }
    }
}
