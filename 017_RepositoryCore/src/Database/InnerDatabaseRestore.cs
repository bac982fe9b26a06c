/*
 * Repairs the host name stored in node configuration after a database restore, with security
 * checks disabled so the repository updates are allowed. The local host name comes from DNS and is
 * lowercased. When the restored data has no record for this machine, the central node's record is
 * rewritten with the local host name. When this machine is central, its own record is rewritten
 * only if the stored name differs. A non-central node that already has a record is left untouched.
 */
using System;
using System.Globalization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Security;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Database
{
    /// <summary>
    /// Restore the DB for this node if the restored DB belongs to another node.
    /// </summary>
    public class InnerDatabaseRestore : IInnerDatabaseRestore
    {
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IPrivileges _privileges;
        private readonly IDnsHandler _dns;
        private readonly INodeConfig _nodeConfig;
        private readonly ISystemInformation _systemInformation;
        private readonly IQSLog _log;

        public InnerDatabaseRestore(IRepositoryFactoryFacade repositoryFactory
            , IPrivileges privileges
            , IDnsHandler dns
            , INodeConfig nodeConfig
            , ISystemInformation systemInformation
            , IQSLogManager logManager)
        {
            _repositoryFactory = repositoryFactory;
            _privileges = privileges;
            _dns = dns;
            _nodeConfig = nodeConfig;
            _systemInformation = systemInformation;
            this._log = logManager.GetLogger(Facility.Repository, this.GetType());
        }

        public void Restore()
        {
            // The using block restores security when the method finishes or throws.
            using (_privileges.DisableSecurity())
            {
                ServerNodeConfiguration local = _systemInformation.LocalNode;
                string hostname = _dns.FindDnsMachineForLocalhost().ToLowerInvariant();
                // A null local node means no configuration matches this machine, for example when
                // the database came from another node, so this host takes over the central node
                // record.
                if (local == null)
                {
                    // ReSharper disable once AssignNullToNotNullAttribute
                    ServerNodeConfiguration serverNodeConfiguration = _systemInformation.CentralNode;
                    IModelRepository<ServerNodeConfiguration> repo = _repositoryFactory.GetModelRepository<ServerNodeConfiguration>();
                    // The old name is saved before it is overwritten so the log can show both
                    // names.
                    string originalPrimaryNodeHostName = serverNodeConfiguration.HostName.ToLowerInvariant();
                    serverNodeConfiguration.HostName = hostname;
                    repo.Update(serverNodeConfiguration);
                    _log.Info(() => string.Format(CultureInfo.InvariantCulture, "Updating primary node's Server Node Configuration with new host name: '{0}' old name: '{1}'", hostname, originalPrimaryNodeHostName));
                }
                else if (_nodeConfig.IsCentral || local.IsCentral)
                {
                    IModelRepository<ServerNodeConfiguration> repo = _repositoryFactory.GetModelRepository<ServerNodeConfiguration>();
                    // The record is reloaded through the repository by ID, and that reloaded
                    // instance is the one updated instead of the LocalNode object.
                    ServerNodeConfiguration serverNodeConfiguration = repo.Get(local.ID);
                    // The case-insensitive comparison skips the write when only casing differs; a
                    // stored "Node1" against a local "node1" leaves the record as it is.
                    if (string.Compare(serverNodeConfiguration.HostName, hostname.ToLowerInvariant(), StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        string oldHostName = serverNodeConfiguration.HostName;
                        serverNodeConfiguration.HostName = hostname;
                        repo.Update(serverNodeConfiguration);
                        _log.Info(() => string.Format(CultureInfo.InvariantCulture , "Updating Server node configuration with new host name: '{0}' old name: '{1}'", serverNodeConfiguration.HostName, oldHostName));
                    }
                }
            }
        }
    }
}
