/*
 * Background work that, on each run, asks a heartbeat monitor worker to check heartbeats using a
 * failover timeout, but only when the local node is a failover candidate. The timeout is resolved
 * lazily and cached, taken from the service cluster's shared persistence settings, then from the
 * node's app config in minutes, then from the settings class default. A change to
 * ServiceClusterSettings resets the cache to zero, so the next run resolves it again. One lock
 * guards both the run and the cache.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;

namespace Repository.Core.Status
{
    public class HeartbeatMonitor : BackgroundWorkBase
    {
        private readonly IWorkScope _workScope;
        private readonly ISystemInformation _systemInformation;
        private readonly INodeConfig _nodeConfiguration;
        private readonly IQSLog _log;

        /// <summary>
        /// Serialises runs with cache resets from change events; C# locks are re-entrant, so
        /// SetFailoverTimeout can take the lock again while PerformExecution holds it.
        /// </summary>
        private readonly object _lockServiceClusterObject = new object();
        /// <summary>
        /// Zero means not resolved yet; any positive value is the cached timeout.
        /// </summary>
        private int _failoverTimeout;

        public HeartbeatMonitor(IWorkScope workScope, 
                                ISystemInformation systemInformation, 
                                INodeConfig nodeConfiguration,
                                IQSLogManager logManager,
                                Repository.Notification.IChangeMonitor changeMonitor) : 
            base("Heartbeat Monitor")
        {
            _workScope = workScope;
            _systemInformation = systemInformation;
            _nodeConfiguration = nodeConfiguration;
            _log = logManager.GetLogger(Facility.Repository, GetType());
            
            changeMonitor.RegisterEntityChangedEventHandler(new List<Type> { typeof(ServiceClusterSettings) }, OnEntityChanged);
        }

        protected internal override void PerformExecution()
        {
            lock (_lockServiceClusterObject)
            {
                if (_systemInformation.LocalNode.FailoverCandidate)
                {
                    _workScope.Work<IHeartbeatMonitorWorker>(worker =>
                    {
                        worker.MonitorHeartbeat(FailoverTimeout);
                    });
                }

                // Set on every run, candidate or not, so a non-candidate node finishes without
                // doing any work.
                IsComplete = true;
            }
        }

        private int FailoverTimeout
        {
            get 
            {
                // Read without taking the lock, but its only caller runs inside it.
                if (_failoverTimeout > 0)
                    return _failoverTimeout;

                SetFailoverTimeout();
                return _failoverTimeout;
            }
        }

        private void SetFailoverTimeout()
        {
            lock (_lockServiceClusterObject)
            {
                // Reset first, so an exception while reading settings leaves zero and the next
                // read tries again.
                _failoverTimeout = 0;
                var messageToLog = string.Empty;

                try
                {
                    _failoverTimeout = _systemInformation.LocalNode.ServiceCluster.Settings.SharedPersistenceProperties.FailoverTimeout;

                    if (_failoverTimeout >= 1)
                    {
                        messageToLog = $"FailoverTimeout set to {_failoverTimeout} based on ServiceCluster.Settings.SharedPersistenceProperties".AsInvariant();
                        return;
                    }

                    // Example: an app config value of 90 seconds truncates to 1 minute and is
                    // used; 30 seconds truncates to 0 and falls through to the default.
                    _failoverTimeout = (int)_nodeConfiguration.AppConfig.FailoverTimeout.Value.TotalMinutes;

                    if (_failoverTimeout >= 1)
                    {
                        messageToLog = $"FailoverTimeout set to {_failoverTimeout} based on AppSettings".AsInvariant();
                        return;
                    }

                    _failoverTimeout = (new ServiceClusterSettingsSharedPersistenceProperties()).FailoverTimeout;
                    messageToLog = $"FailoverTimeout set to {_failoverTimeout} based on default setting".AsInvariant();
                }
                finally
                {
                    // Logs on every path; if an exception escapes, the message is still empty, so
                    // an empty entry is logged before the exception propagates.
                    _log.Info(messageToLog);
                }
            }
        }
        private void OnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            if (e.ChangeInfo.EntityType != typeof (ServiceClusterSettings))
                return;

            lock (_lockServiceClusterObject)
            {
                // Only clears the cache; the new value is read on the next run that needs it.
                _failoverTimeout = 0;
            }
        }
    }
}
