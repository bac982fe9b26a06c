/*
 * Finds server nodes with roles whose stored heartbeat is older than a timeout, and asks the
 * failover worker to take over each of them. MonitorHeartbeat gets candidate node IDs from
 * GetServerNodesWithRoles and loads each node's heartbeat through GetServerNodeHeartbeat. It hands
 * each stale node, together with the local node's ID, to the failover worker. Both lookups run
 * inside the security work scope's WorkDisabled call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Failover;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Status
{
    internal class HeartbeatMonitorWorker : Loggable, IHeartbeatMonitorWorker
    {
        private readonly ISystemInformation _systemInformation;
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly IFailoverWorker _failoverWorker;
        /// <summary>
        /// Per-instance lock, taken only around the timeout comparison in MonitorHeartbeat.
        /// </summary>
        private readonly object _lockObject = new object();

        public HeartbeatMonitorWorker(IQSLogManager logManager, ISystemInformation systemInformation, ISecurityWorkScope securityWorkScope, IFailoverWorker failoverWorker) : base(Facility.Status, logManager)
        {
            _systemInformation = systemInformation;
            _securityWorkScope = securityWorkScope;
            _failoverWorker = failoverWorker;
        }

        /// <summary>
        /// failoverTimeout is in minutes. If a node has no heartbeat record, or its heartbeat was
        /// never set (DateTime.MinValue), the whole pass ends there, so later nodes are not
        /// evaluated in that call.
        /// </summary>
        public void MonitorHeartbeat(int failoverTimeout)
        {
            var serverNodesWithRoles = GetServerNodesWithRoles();

            if (!serverNodesWithRoles.Any())
            {
                Log.Debug("No ServerNodeConfigurations with roles found!");
                return;
            }

            foreach (var id in serverNodesWithRoles)
            {
                var heartbeat = GetServerNodeHeartbeat(id);
                if (heartbeat == null)
                {
                    Log.Error(string.Format(CultureInfo.InvariantCulture, "Unable to find service heartbeat for server-node with ID {0}", id));
                    return;
                }

                if (heartbeat.Timestamp == DateTime.MinValue)
                {
                    Log.Debug(string.Format(CultureInfo.InvariantCulture, "Heartbeat has never been set for {0}. Heartbeat evaluation not performed", heartbeat.ServerNodeConfiguration.HostName));
                    return;
                }

                lock (_lockObject)
                {
                    // A node counts as fresh while its timestamp plus the timeout is still in the
                    // future. With a 10:00 heartbeat and a 5-minute timeout, a check at 10:04
                    // skips the node, and one at 10:06 falls through to failover.
                    if (heartbeat.Timestamp.AddMinutes(failoverTimeout) > DateTime.UtcNow)
                    {
                        continue;
                    }
                }

                _failoverWorker.Failover(id, _systemInformation.LocalNode.ID);
            }
        }

        /// <summary>
        /// Returns an empty set when exactly one ServerNodeConfiguration exists, so a single-node
        /// setup never reaches failover. Otherwise it collects the IDs of configurations with at
        /// least one role.
        /// </summary>
        private HashSet<Guid> GetServerNodesWithRoles()
        {
            return _securityWorkScope.WorkDisabled((IModelRepository<ServerNodeConfiguration> serverNodeConfigurationRepository) =>
            {
                var serverNodesWithRoles = new HashSet<Guid>();

                var serverNodeConfigurations = serverNodeConfigurationRepository.GetAll().ToList();
                if (serverNodeConfigurations.Count == 1)
                {
                    return serverNodesWithRoles;
                }

                serverNodesWithRoles.UnionWith(serverNodeConfigurations.Where(snc =>
                {
                    return snc.Roles.Count > 0;
                })
                .Select(snc =>
                {
                    return snc.ID;
                }));

                return serverNodesWithRoles;
            });
        }

        private ServerNodeHeartbeat GetServerNodeHeartbeat(Guid serverNodeConfigurationId)
        {
            return _securityWorkScope.WorkDisabled((IModelRepository<ServerNodeHeartbeat> heartbeatRepository) =>
            {
                // SingleOrDefault yields null when no heartbeat references the node and throws if
                // more than one does. Heartbeats without a ServerNodeConfiguration never match.
                return heartbeatRepository.GetAll(heartbeat => heartbeat.ServerNodeConfiguration != null && heartbeat.ServerNodeConfiguration.ID == serverNodeConfigurationId).SingleOrDefault();
            });
        }
    }
}
