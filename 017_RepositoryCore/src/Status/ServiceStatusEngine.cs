/*
 * Keeps the engine service connection pointed at the local node's current host name and first
 * listener port, and reports whether that connection exists. The constructor subscribes to
 * ServerNodeConfiguration and EngineService changes and runs the first EngineConnectivitySetUp on
 * a background task, so Alive can report false until that task has run. Later change events rerun
 * the setup only when the host name or port differs from the values cached by the last setup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Communication.Communication.Engine;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;

namespace Repository.Core.Status
{
    public class ServiceStatusEngine : IServiceStatusEngine
    {
        private readonly IEngineConnectivity _engineConnectivity;
        private readonly ISystemInformation _systemInformation;
        private readonly INodeConfig _nodeConfig;
        /// <summary>
        /// Set by EngineConnectivitySetUp and compared in ChangeMonitor_EntityChanged to decide
        /// whether to reconnect.
        /// </summary>
        private string _currentHostName;
        private int _currentEnginePortNumber;

        public ServiceStatusEngine(
            IEngineConnectivity engineConnectivity,
            ISystemInformation systemInformation,
            INodeConfig nodeConfig,
            IChangeMonitor changeMonitor)
        {
            _engineConnectivity = engineConnectivity;
            _systemInformation = systemInformation;
            _nodeConfig = nodeConfig;

            changeMonitor.RegisterEntityChangedEventHandler(new List<Type>()
            {
                typeof (ServerNodeConfiguration),
                typeof (EngineService)
            }, ChangeMonitor_EntityChanged);

            Task.Factory.StartNew(EngineConnectivitySetUp);
        }

        private void EngineConnectivitySetUp()
        {
            // Only the first listener port is used; an empty ListenerPorts collection makes this
            // indexer throw.
            _currentEnginePortNumber = _systemInformation.LocalEngineService.Settings.ListenerPorts[0];
            _currentHostName = _systemInformation.HostName;
            var serviceUrl = URLGenerator.GetServiceURL(ServiceType.Engine,
                _currentHostName,
                _currentEnginePortNumber);

            _engineConnectivity.SetUp(GarvovexSenseService.Engine, serviceUrl,
                (bool)_nodeConfig.CommandLine.InternetProtocolDualMode);
        }

        private void ChangeMonitor_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            var shouldReconnect = false;

            // A change to any server node configuration or engine service runs this check. For
            // example, a changed port on the local engine service reruns the setup, while a change
            // that leaves host name and port intact keeps the existing connection.
            if (e.ChangeInfo.EntityType == typeof(ServerNodeConfiguration))
            {
                if (_systemInformation.HostName != _currentHostName)
                {
                    shouldReconnect = true;
                }
            }
            else if (e.ChangeInfo.EntityType == typeof(EngineService))
            {
                if (_systemInformation.LocalEngineService.Settings.ListenerPorts[0] != _currentEnginePortNumber)
                {
                    shouldReconnect = true;
                }
            }

            if (shouldReconnect)
            {
                EngineConnectivitySetUp();
            }
        }

        public bool Alive()
        {
            return _engineConnectivity.Exists(GarvovexSenseService.Engine);
        }
    }
}
