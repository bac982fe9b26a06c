/*
 * Caches and persists the state of each service type on each server node as ServiceStatus
 * entities. Two dictionaries form the cache: one maps a node ID and service type to a
 * ServiceStatus entity ID, and the other maps that entity ID to its last known state. GetState
 * fills both from the database on a miss. UpdateStatus and SetNodeServiceStates write states
 * through the work scope, while OnEntityChanged evicts cached entries when ServiceStatus entities
 * are deleted or change state. Every database lookup goes through TryGetServiceStatusFromDb, which
 * also deletes duplicate records for the same node and type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;

namespace Repository.Core.Status
{
    public class ServiceStatusManager : Loggable, IServiceStatusManager
    {
        /// <summary>
        /// Static, so GetState and OnEntityChanged are serialized across all instances, not just
        /// within one.
        /// </summary>
        private static readonly object _statusLock = new object();

        /// <summary>
        /// The value is the ServiceStatus entity ID, which is then used as the key into
        /// _serviceStatusDictionary.
        /// </summary>
        private readonly ConcurrentDictionary<Tuple<Guid, ServiceTypeEnum>, Guid> _nodeServiceStatusDictionary = new ConcurrentDictionary<Tuple<Guid, ServiceTypeEnum>, Guid>();
        private readonly ConcurrentDictionary<Guid, ServiceStateEnum> _serviceStatusDictionary = new ConcurrentDictionary<Guid, ServiceStateEnum>();
        private readonly IWorkScope _workScope;
        /// <summary>
        /// Static so the static TryUpdateMany can log; each constructor assigns it.
        /// </summary>
        private static IQSLog _systemLog;

        public ServiceStatusManager(IWorkScope workScope, IChangeMonitor changeMonitor, IQSLogManager logManager)
            : base(Facility.Status, logManager)
        {
            _systemLog = logManager.GetLogger(Facility.Status, GetType());
            _workScope = workScope;
            changeMonitor.RegisterEntityChangedEventHandler(new List<Type>()
            {
                typeof (ServiceStatus)
            }, OnEntityChanged);
        }

        /// <summary>
        /// Clears only the state map. The node-and-type map keeps its IDs, so the next GetState
        /// finds the ID, misses the state and reloads from the database.
        /// </summary>
        public void ClearCache()
        {
            _serviceStatusDictionary.Clear();
        }

        public void UpdateStatus(ServerNodeConfiguration nodeConfiguration, ServiceTypeEnum type,
            ServiceStateEnum state, bool forceUpdate = false)
        {
            // GetState may load the cache from the database and reports Unreachable when no record
            // exists. So an Unreachable update for a node without a record returns here without
            // creating one, unless forceUpdate is set.
            var currentState = GetState(nodeConfiguration.ID, type);
            if (state == currentState && forceUpdate == false)
            {
                return; // No need to update
            }

            _workScope.Work((ISecurityAwareRepository repository) =>
            {
                // Compares against the stored state again, which can differ from the cached value.
                // The timestamp is refreshed only when a write happens.
                if (TryGetServiceStatusFromDb(repository, nodeConfiguration.ID, type, out var serviceStatus))
                {
                    if (forceUpdate || serviceStatus.ServiceState != state)
                    {
                        serviceStatus.Timestamp = DateTime.UtcNow;
                        serviceStatus.ServiceState = state;
                        TryUpdateMany(repository, new[] { serviceStatus });
                    }
                }
                else if (state != Domain.Model.ServiceStateEnum.Unknown)
                {
                    CreateServiceStatus(repository, nodeConfiguration, type, state);
                }

                // An Unknown repository state marks every other service type on the node that has
                // a record as Unreachable, and updates the cache directly. For example, if one
                // other type is Running and another is already Unreachable, only the Running one
                // is rewritten and the batch holds one item. This runs even when no repository
                // record exists.
                if (type == Domain.Model.ServiceTypeEnum.Repository && state == Domain.Model.ServiceStateEnum.Unknown)
                {
                    var serviceStatuses = new List<ServiceStatus>();
                    foreach (ServiceTypeEnum serviceType in Enum.GetValues(typeof (ServiceTypeEnum)))
                    {
                        if (serviceType == type)
                        {
                            continue;
                        }
                        ServiceStatus serviceTypeStatus = null;
                        if (TryGetServiceStatusFromDb(repository, nodeConfiguration.ID, serviceType, out serviceTypeStatus) &&
                            serviceTypeStatus.ServiceState != Domain.Model.ServiceStateEnum.Unreachable)
                        {
                            serviceTypeStatus.Timestamp = DateTime.UtcNow;
                            serviceTypeStatus.ServiceState = ServiceStateEnum.Unreachable;
                            serviceStatuses.Add(serviceTypeStatus);
                            _serviceStatusDictionary[serviceTypeStatus.ID] = ServiceStateEnum.Unreachable;
                        }
                    }
                    TryUpdateMany(repository, serviceStatuses);
                }
            });
        }

        public ServiceStateEnum GetState(Guid serverNodeConfigurationId, ServiceTypeEnum type)
        {
            // A cache hit needs entries in both maps. A miss in either falls back to the database
            // under the same lock, so concurrent misses load one at a time.
            lock (_statusLock)
            {
                if (_nodeServiceStatusDictionary.TryGetValue(new Tuple<Guid, ServiceTypeEnum>(serverNodeConfigurationId, type), out var serviceStatusId)
                    && _serviceStatusDictionary.TryGetValue(serviceStatusId, out var serviceState))
                {
                    return serviceState;
                }

                // Default result when no record exists. This miss is not cached, so each later
                // call queries again.
                serviceState = Domain.Model.ServiceStateEnum.Unreachable;
                _workScope.Work((ISecurityAwareRepository repository) =>
                {
                    if (TryGetServiceStatusFromDb(repository, serverNodeConfigurationId, type, out var serviceStatus))
                    {
                        _nodeServiceStatusDictionary[new Tuple<Guid, ServiceTypeEnum>(serverNodeConfigurationId, type)] = serviceStatus.ID;
                        _serviceStatusDictionary[serviceStatus.ID] = serviceStatus.ServiceState;

                        serviceState = serviceStatus.ServiceState;
                    }
                });

                return serviceState;
            }
        }

        /// <summary>
        /// Sets the same state on every existing service record of the node and refreshes both
        /// cache maps. Types without a record are skipped rather than created, and timestamps are
        /// left unchanged. Guid.Empty is ignored.
        /// </summary>
        public void SetNodeServiceStates(Guid serverNodeConfigurationId, ServiceStateEnum newState)
        {
            if (serverNodeConfigurationId == Guid.Empty)
            {
                return;
            }

            _workScope.Work((ISecurityAwareRepository repository) =>
            {
                var serviceStatuses = new List<ServiceStatus>();
                foreach (ServiceTypeEnum serviceType in Enum.GetValues(typeof(ServiceTypeEnum)))
                {
                    if (TryGetServiceStatusFromDb(repository, serverNodeConfigurationId, serviceType, out var serviceStatus))
                    {
                        serviceStatus.ServiceState = newState;
                        serviceStatuses.Add(serviceStatus);
                        _nodeServiceStatusDictionary[new Tuple<Guid, ServiceTypeEnum>(serverNodeConfigurationId, serviceType)] = serviceStatus.ID;
                        _serviceStatusDictionary[serviceStatus.ID] = newState;
                    }
                }

                // Written as one batch after the loop. Failures are only logged by TryUpdateMany,
                // while the cache already holds newState.
                TryUpdateMany(repository, serviceStatuses);
            });
        }

        private static bool TryGetServiceStatusFromDb(ISecurityAwareRepository repository, Guid serverNodeConfigurationId, ServiceTypeEnum serviceType, out ServiceStatus serviceStatus)
        {
            ServiceStatus statusFromDb = null;
            // Ordered by ModifiedDate ascending, so the last record is the newest.
            var matchingStatuses = repository.GetAllWithElevatedOrNoSecurity<ServiceStatus>()
                .Where((ServiceStatus f) =>
                    f.ServerNodeConfiguration != null &&
                    f.ServerNodeConfiguration.ID == serverNodeConfigurationId &&
                    f.ServiceType == serviceType)
                .OrderBy(f => f.ModifiedDate)
                .ToList();
            var count = matchingStatuses.Count;
            var duplicatesToRemove = new List<Guid>();
            if (count > 0)
            {
                // All but the newest are queued for deletion: with three matches, the first two
                // are deleted and the third is returned. With none, nothing is deleted and the
                // method returns false.
                for (int ix = 0; ix < count - 1; ix++)
                {
                    duplicatesToRemove.Add(matchingStatuses[ix].ID);
                }

                statusFromDb = matchingStatuses[count - 1];
            }

            if (duplicatesToRemove.Any())
            {
                repository.DeleteManyWithElevatedOrNoSecurity<ServiceStatus>(duplicatesToRemove);
            }

            serviceStatus = statusFromDb;
            return serviceStatus != null;
        }

        /// <summary>
        /// Catches every exception from the batch update and logs it at debug level, so callers
        /// carry on as if the write succeeded.
        /// </summary>
        private static void TryUpdateMany(ISecurityAwareRepository repository, IEnumerable<ServiceStatus> items)
        {
            try
            {
                repository.UpdateManyWithElevatedOrNoSecurity(items);
            }
            catch (EntityNotFoundException ex)
            {
                _systemLog.DebugFormat("Entity not found when trying to update service state", ex);
            }
            catch (ConflictException ex)
            {
                _systemLog.DebugFormat("Conflict when trying to update service state", ex);
            }
            catch (Exception ex)
            {
                _systemLog.DebugFormat("Unexpected exception when trying to update service state", ex);
            }
        }

        /// <summary>
        /// Identify runs before the add. An EntityNotFoundException from either step yields null
        /// instead of propagating.
        /// </summary>
        private static ServiceStatus CreateServiceStatus(ISecurityAwareRepository repository, ServerNodeConfiguration serverNodeConfiguration, ServiceTypeEnum serviceType, ServiceStateEnum serviceState)
        {
            var result = new ServiceStatus
            {
                ServerNodeConfiguration = serverNodeConfiguration,
                ServiceType = serviceType,
                ServiceState = serviceState,
                Timestamp = DateTime.UtcNow
            };

            try
            {
                repository.Identify(result);
                repository.AddWithElevatedOrNoSecurity(result);
            }
            catch (EntityNotFoundException)
            {
                result = null;
            }

            return result;
        }

        private void OnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            if (e.ChangeInfo.EntityType == typeof(ServiceStatus))
            {
                lock (_statusLock)
                {
                    // A delete removes every node-and-type key that points at the deleted ID, then
                    // removes that ID's state entry.
                    if (e.ChangeInfo.ChangeType == ChangeType.Delete)
                    {
                        foreach (var item in _nodeServiceStatusDictionary)
                        {
                            if (item.Value == e.ChangeInfo.EntityID)
                            {
                                _nodeServiceStatusDictionary.TryRemove(item.Key, out var _);
                            }
                        }
                        _serviceStatusDictionary.TryRemove(e.ChangeInfo.EntityID, out var _);
                    }
                    else
                    {
                        // Missing values get defaults, with Repository as the service type
                        // default, but any missing property triggers the reload below.
                        var hasServiceType = e.ChangeInfo.TryGetEntityPropertyValue(ChangeInfo.PropertyNames.ServiceStatus_ServiceType, out ServiceTypeEnum serviceType, ServiceTypeEnum.Repository);
                        var hasServiceState = e.ChangeInfo.TryGetEntityPropertyValue(ChangeInfo.PropertyNames.ServiceStatus_ServiceState, out ServiceStateEnum serviceState, default(ServiceStateEnum));
                        var hasServerNodeConfigurationId = e.ChangeInfo.TryGetEntityPropertyValue(ChangeInfo.PropertyNames.ServiceStatus_ServerNodeConfigurationId, out Guid serverNodeConfigurationId, default(Guid));
                        if (!hasServiceType || !hasServiceState || !hasServerNodeConfigurationId)
                        {
                            // Pauses an attached debugger when the change notification lacks one
                            // of the three properties.
                            if (System.Diagnostics.Debugger.IsAttached)
                            {
                                System.Diagnostics.Debugger.Break();
                            }
                            // Fills all three values from the stored record via
                            // GetWithoutSecurity.
                            _workScope.Work((ISecurityAwareRepository repository) =>
                            {
                                var status = repository.GetWithoutSecurity<ServiceStatus>(e.ChangeInfo.EntityID);
                                serviceType = status.ServiceType;
                                serviceState = status.ServiceState;
                                serverNodeConfigurationId = status.ServerNodeConfiguration.ID;
                            });
                        }

                        // Drops the cached state only when it differs from the reported one. The
                        // ID mapping stays, so the next GetState reloads just the state. Changes
                        // to entities not yet cached are ignored.
                        if (_nodeServiceStatusDictionary.TryGetValue(new Tuple<Guid, ServiceTypeEnum>(serverNodeConfigurationId, serviceType), out var serviceStatusId) &&
                            _serviceStatusDictionary.TryGetValue(serviceStatusId, out var currentValue) && serviceState != currentValue)
                        {
                            _serviceStatusDictionary.TryRemove(e.ChangeInfo.EntityID, out var _);
                        }
                    }
                }
            }
        }
    }
}
