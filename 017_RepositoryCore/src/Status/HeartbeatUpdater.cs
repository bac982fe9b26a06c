/*
 * Background work that writes this node's heartbeat timestamp on each run. It keeps the node's
 * heartbeat record in memory. On the first run, or after a reset, it looks the record up by local
 * node ID. It then updates the timestamp or adds a new record, and caches a copy of what the
 * repository returned. A failure clears the cache and is logged, so the next run starts with a
 * fresh lookup; a delete notification for the cached record clears it too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Domain;
using Repository.Domain.Model;

namespace Repository.Core.Status
{
    public class HeartbeatUpdater : BackgroundWorkBase
    {
        private readonly IWorkScope _workScope;
        private readonly ISystemInformation _systemInformation;
        private readonly IQSLog _log;
        private readonly object _lockServerNodeHeartbeatObject = new object();
        /// <summary>
        /// Null until a record is found or written; shared with the change handler and cleared on
        /// failure or delete.
        /// </summary>
        private ServerNodeHeartbeat _localHeartbeat;

        public HeartbeatUpdater(IWorkScope workScope, 
                                ISystemInformation systemInformation,
                                IQSLogManager logManager,
                                Repository.Notification.IChangeMonitor changeMonitor) : 
            base("Heartbeat Updater")
        {
            _workScope = workScope;
            _systemInformation = systemInformation;
            _log = logManager.GetLogger(Facility.Repository, GetType());

            changeMonitor.RegisterEntityChangedEventHandler(new List<Type> { typeof(ServerNodeHeartbeat) }, OnEntityChanged);
        }

        protected internal override void PerformExecution()
        {
            _workScope.Work<ISecurityAwareRepository>(repository =>
            {
                try
                {
                    // Null here means no record exists for this node yet, so one is created below.
                    var heartbeat = GetLocalHeartbeat(repository);
                    if (heartbeat != null)
                    {
                        heartbeat.Timestamp = DateTime.UtcNow;
                        heartbeat.ModifiedDate = DateTime.MaxValue;
                        // The repository's returned record, not the one sent, is what gets cached
                        // below.
                        heartbeat = repository.UpdateWithElevatedOrNoSecurity(heartbeat);
                    }
                    else
                    {
                        heartbeat = new ServerNodeHeartbeat
                        {
                            ServerNodeConfiguration = _systemInformation.LocalNode,
                            Timestamp = DateTime.UtcNow
                        };
                        heartbeat.Identify();
                        heartbeat = repository.AddWithElevatedOrNoSecurity(heartbeat);
                    }

                    lock (_lockServerNodeHeartbeatObject)
                    {
                        // The cache is refreshed after each successful update or add, so the next
                        // run starts from what the store last accepted.
                        _localHeartbeat = heartbeat.GetCopy();
                    }
                }
                catch (Exception ex)
                {
                    // Clearing the cache makes the next run look the record up again instead of
                    // reusing a possibly stale copy.
                    ResetLocalHeartbeatCache();
                    _log.Error($"Failed to update heartbeat for {ServiceTypeEnum.Repository} service status on node {_systemInformation.LocalNode.HostName}".AsInvariant(), ex);
                }
            });
            // Set even after a logged failure, because the exception is handled inside the scope.
            IsComplete = true;
        }

        private ServerNodeHeartbeat GetLocalHeartbeat(ISecurityAwareRepository repository)
        {
            // Fast path that skips the lock once a record is cached.
            if (_localHeartbeat != null)
                return _localHeartbeat;

            lock (_lockServerNodeHeartbeatObject)
            {
                // Matches on the node configuration's ID; records without a node configuration are
                // skipped, and if several match only the first is used.
                var heartbeat = repository.GetAllWithElevatedOrNoSecurity<ServerNodeHeartbeat>(
                    x => x.ServerNodeConfiguration != null && x.ServerNodeConfiguration.ID == _systemInformation.LocalNode.ID)
                    .FirstOrDefault();

                if (heartbeat != null)
                {
                    _localHeartbeat = heartbeat.GetCopy();
                }

                // Returns null when no record matched and nothing was cached before.
                return _localHeartbeat;
            }
        }

        private void OnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            // Only a delete of the exact cached record resets the cache; changes made elsewhere
            // leave it in place.
            if (_localHeartbeat != null && 
                e.ChangeInfo.EntityType == typeof (ServerNodeHeartbeat) && 
                e.ChangeInfo.ChangeType == ChangeType.Delete && 
                _localHeartbeat.ID == e.ChangeInfo.EntityID)
            {
                ResetLocalHeartbeatCache();
            }
        }

        private void ResetLocalHeartbeatCache()
        {
            lock (_lockServerNodeHeartbeatObject)
            {
                _localHeartbeat = null;
            }
        }
    }
}
