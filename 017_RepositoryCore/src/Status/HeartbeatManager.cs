/*
 * Keeps this node's heartbeat row fresh and periodically runs a heartbeat monitor worker with a
 * failover timeout. Start writes a heartbeat at once, then starts two timers that tick every 15
 * seconds. One timer updates the local ServerNodeHeartbeat timestamp; the other passes the
 * failover timeout to IHeartbeatMonitorWorker. Stop and Dispose tear both timers down. The
 * heartbeat row and the timeout are cached in fields, and change notifications clear them, so they
 * are reloaded or re-created on the next use.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Timers;
using Autofac;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Logging;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;


namespace Repository.Core.Status
{
    public class HeartbeatManager : Loggable, IHeartbeatManager, IDisposable
    {
        /// <summary>
        /// Default period for both timers when CreateTimer gets no interval; 15000 ms is 15
        /// seconds.
        /// </summary>
        private const double HeartbeatInterval = 15000d; // in ms
        /// <summary>
        /// Taken around writes to _failoverTimeout in SetFailoverTimeout and in the change handler.
        /// </summary>
        private readonly object _lockServiceClusterObject = new object();
        private readonly IWorkScope _workScope;
        private readonly ISystemInformation _systemInformation;
        private Timer _heartbeatUpdateTimer;
        private Timer _heartbeatMonitoringTimer;
        /// <summary>
        /// Taken around writes to _localHeartbeat from timer ticks and from the change handler.
        /// </summary>
        private readonly object _lockServerNodeHeartbeatObject = new object();
        /// <summary>
        /// Zero means not loaded yet or invalidated; the FailoverTimeout property loads it on
        /// demand.
        /// </summary>
        private int _failoverTimeout;
        /// <summary>
        /// Cached copy of this node's heartbeat row, reused so later ticks skip the query.
        /// </summary>
        private ServerNodeHeartbeat _localHeartbeat;

        public HeartbeatManager(IWorkScope workScope, IChangeMonitor changeMonitor, IQSLogManager logManager, ISystemInformation systemInformation)
            : base(Facility.Repository, logManager)
        {
            _workScope = workScope;
            _systemInformation = systemInformation;

            changeMonitor.RegisterEntityChangedEventHandler(new List<Type> { typeof(ServiceClusterSettings), typeof(ServerNodeHeartbeat) }, OnEntityChanged);
        }

        private int FailoverTimeout
        {
            get
            {
                // A positive value is returned as cached. Zero, after a settings change, makes
                // SetFailoverTimeout run on the next monitor tick.
                if (_failoverTimeout > 0)
                    return _failoverTimeout;

                SetFailoverTimeout();
                return _failoverTimeout;
            }
        }

        public void Start()
        {
            // The first heartbeat is written synchronously, so the node is fresh before the first
            // timer tick.
            UpdateHeartbeat();

            // The null checks make a repeated Start only write a heartbeat without adding timers.
            if (_heartbeatUpdateTimer == null)
                _heartbeatUpdateTimer = CreateTimer(UpdateHeartbeat);
            if (_heartbeatMonitoringTimer == null)
                _heartbeatMonitoringTimer = CreateTimer(MonitorHeartbeat);
        }

        public void Stop()
        {
            if (_heartbeatUpdateTimer != null)
            {
                _heartbeatUpdateTimer.Dispose();
                _heartbeatUpdateTimer = null;
            }
            if (_heartbeatMonitoringTimer != null)
            {
                _heartbeatMonitoringTimer.Dispose();
                _heartbeatMonitoringTimer = null;
            }
        }

        private void UpdateHeartbeat(object source, ElapsedEventArgs e)
        {
            // Timer callback; System.Timers.Timer raises Elapsed on a thread-pool thread.
            UpdateHeartbeat();
        }

        private void UpdateHeartbeat()
        {
            _workScope.Work<ISecurityAwareRepository>(repository =>
            {
                try
                {
                    // Uses the cached copy when present; otherwise queries for this node's row.
                    var heartbeat = GetLocalHeartbeat(repository);
                    if (heartbeat != null)
                    {
                        // Refreshes the UTC timestamp on the existing row and writes it back.
                        heartbeat.Timestamp = DateTime.UtcNow;
                        repository.UpdateWithElevatedOrNoSecurity(heartbeat);
                    }
                    else
                    {
                        // Either no row exists for this node yet, or the cached one was dropped
                        // after a delete; a new row linked to the local node is inserted.
                        heartbeat = new ServerNodeHeartbeat
                        {
                            ServerNodeConfiguration = _systemInformation.LocalNode,
                            Timestamp = DateTime.UtcNow
                        };
                        heartbeat.Identify();
                        repository.AddWithElevatedOrNoSecurity(heartbeat);
                    }

                    // The cache is refreshed after each successful write, so the next tick starts
                    // from the row just saved.
                    lock (_lockServerNodeHeartbeatObject)
                        _localHeartbeat = heartbeat.GetCopy();
                }
                catch (Exception err)
                {
                    // The error is logged and not rethrown; the next tick tries the write again.
                    Log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to update heartbeat for {0} service status on node {1}", ServiceTypeEnum.Repository, _systemInformation.LocalNode.HostName), err);
                }
            });
        }

        private ServerNodeHeartbeat GetLocalHeartbeat(ISecurityAwareRepository repository)
        {
            // Fast path without the lock; the lock below serialises only the query and the cache
            // fill.
            if (_localHeartbeat != null)
                return _localHeartbeat;

            lock (_lockServerNodeHeartbeatObject)
            {
                // Matches the row whose node configuration is the local node, skipping rows with
                // no node. With no match the cache keeps its current value.
                var heartbeat = repository.GetAllWithElevatedOrNoSecurity<ServerNodeHeartbeat>(x => x.ServerNodeConfiguration != null && x.ServerNodeConfiguration.ID == _systemInformation.LocalNode.ID).FirstOrDefault();
                if (heartbeat != null)
                    _localHeartbeat = heartbeat.GetCopy();
                return _localHeartbeat;
            }
        }

        private void MonitorHeartbeat(object source, ElapsedEventArgs e)
        {
            _workScope.Work<IHeartbeatMonitorWorker>(worker =>
            {
                // FailoverTimeout is read on every tick, so a reset by a settings change takes
                // effect on the next monitor run.
                worker.MonitorHeartbeat(FailoverTimeout);
            });
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "All timers created by this method are disposed either when this class is stopped or itself disposed")]
        private static Timer CreateTimer(ElapsedEventHandler elapsedEvent, double interval=0d)
        {
            Timer heartbeatTimer = new Timer();
            if (elapsedEvent != null)
                heartbeatTimer.Elapsed += elapsedEvent;
            // A zero interval (the default) falls back to HeartbeatInterval. Both callers pass
            // none, so both timers tick every 15 seconds.
            heartbeatTimer.Interval = Math.Abs(interval) > 0 ? interval : HeartbeatInterval;
            heartbeatTimer.Enabled = true;
            heartbeatTimer.Start();
            return heartbeatTimer;
        }

        /// <summary>
        /// Called when an entity that is monitored has been changed
        /// </summary>
        private void OnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            // Zeroing the timeout makes the next FailoverTimeout read reload it from the changed
            // settings.
            if (e.ChangeInfo.EntityType == typeof(ServiceClusterSettings))
            {
                lock (_lockServiceClusterObject)
                    _failoverTimeout = 0;
            }   
            else if (_localHeartbeat != null && 
                     e.ChangeInfo.EntityType == typeof(ServerNodeHeartbeat) &&
                     e.ChangeInfo.ChangeType == ChangeType.Delete  &&
                     _localHeartbeat.ID == e.ChangeInfo.EntityID)
            {
                // Only a delete of this node's own cached row clears the cache. The next update
                // then inserts a fresh row instead of updating the removed one.
                lock(_lockServerNodeHeartbeatObject)
                    _localHeartbeat = null;
            }
        }

        private void SetFailoverTimeout()
        {
            lock (_lockServiceClusterObject)
            {
                // Sources are tried in order: cluster settings, then the FailoverTimeout app
                // setting, then the default from a new
                // ServiceClusterSettingsSharedPersistenceProperties. Each source is accepted only
                // if its value is at least 1.
                _failoverTimeout = 0;
                string message = string.Empty;
                try
                {
                    // A null anywhere along this chain throws. The finally block still logs, with
                    // an empty message, and the exception leaves the method with the timeout at 0.
                    _failoverTimeout = _systemInformation.LocalNode.ServiceCluster.Settings.SharedPersistenceProperties.FailoverTimeout;
                    if (_failoverTimeout >= 1)
                    {
                        message = string.Format(CultureInfo.InvariantCulture, "FailoverTimeout set to {0} based on ServiceCluster.Settings.SharedPersistenceProperties", _failoverTimeout);
                        return;
                    }

                    var failoverTimeout = ConfigurationManager.AppSettings["FailoverTimeout"];
                    // For example, an app setting of "30" sets 30 and returns. A value of "0",
                    // "abc" or a missing key falls through, and TryParse writes 0 when parsing
                    // fails.
                    if (!string.IsNullOrWhiteSpace(failoverTimeout) && Int32.TryParse(failoverTimeout, out _failoverTimeout) && _failoverTimeout >= 1)
                    {
                        message = string.Format(CultureInfo.InvariantCulture, "FailoverTimeout set to {0} based on AppSettings", _failoverTimeout);
                        return;
                    }

                    if (_failoverTimeout >= 1)
                        return;

                    _failoverTimeout = new ServiceClusterSettingsSharedPersistenceProperties().FailoverTimeout;
                    message = string.Format(CultureInfo.InvariantCulture, "FailoverTimeout set to {0} based on default setting", _failoverTimeout);
                }
                finally
                {
                    // Logs which source set the value; the message is empty only when an exception
                    // was thrown.
                    Log.Info(message);    
                }
            }
        }

        /// <summary>
        /// Stops and disposes the heartbeat timers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Override this method to dispose of any resources, which your derived class uses.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases the timers, which are managed objects.
            if (!disposing)
                return;

            // Same teardown as Stop; nulling the fields lets a later Start create new timers.
            if (_heartbeatUpdateTimer != null)
            {
                _heartbeatUpdateTimer.Dispose();
                _heartbeatUpdateTimer = null;
            }
            if (_heartbeatMonitoringTimer != null)
            {
                _heartbeatMonitoringTimer.Dispose();
                _heartbeatMonitoringTimer = null;
            }
        }
    }
}
