/*
 * Lets CloudCredentials be added only on nodes whose capabilities include hybrid cloud, and seeds
 * sync tracking for each one added. Otherwise the pre-add hook refuses the batch with a
 * SecurityException. After an add, the post-add hook creates one CloudStreamSyncStatus per
 * credential and then hands on to the base post-add step.
 */
using System;
using System.Collections.Generic;
using System.Security;

using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;

using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Synchronization;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository
{
    internal class CloudCredentialsRepository : ModelRepository<CloudCredentials>, ICloudCredentialsRepository
    {
        /// <summary>
        /// Receives the sync status records created after each add; writes to it run with elevated
        /// privileges.
        /// </summary>
        private readonly IModelRepository<CloudStreamSyncStatus> _cloudStreamSyncStatusRepository;
        /// <summary>
        /// Static node information; only its HybridCloud capability is read here.
        /// </summary>
        private readonly INodeStaticInfo _nodeInfo;

        public CloudCredentialsRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, ICollector<CloudCredentials> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeStaticInfo nodeInfo, INodeConfig nodeConfig, IEntityValidator<CloudCredentials> validator, IModelRepository<CloudStreamSyncStatus> cloudStreamSyncStatusRepository) : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _cloudStreamSyncStatusRepository = cloudStreamSyncStatusRepository;
            _nodeInfo = nodeInfo;
        }

        protected override bool PreAddMany(ref List<CloudCredentials> items)
        {
            if (_nodeInfo.Capabilities.HybridCloud == false)
                throw new SecurityException("CloudCredentials not supported");
            // Returns true without calling the base hook when the capability is present.
            return true;
        }

        protected override IEnumerable<CloudCredentials> PostAddMany(IEnumerable<Guid> ids, IEnumerable<CloudCredentials> items, bool appendPrivileges, long privilegesFilter)
        {
            using (Privileges.ElevatePrivileges())
            {
                List<CloudStreamSyncStatus> cloudStreamSyncStatus = new List<CloudStreamSyncStatus>();
                foreach (CloudCredentials item in items)
                {
                    // Each status is built from GetFullCopy results of the credential and of its
                    // stream, and every new record starts in the Waiting state.
                    CloudStreamSyncStatus newCloudStatus = new CloudStreamSyncStatus() { CloudCredentials = item.GetFullCopy(), Stream = item.Stream.GetFullCopy(), SyncStreamStatus = SyncStreamStatusEnum.Waiting };
                    newCloudStatus.Identify();
                    cloudStreamSyncStatus.Add(newCloudStatus);
                }
                // All statuses are saved in one AddMany after the loop, before the base post-add
                // result is returned.
                _cloudStreamSyncStatusRepository.AddMany(cloudStreamSyncStatus, false, 4294967295L);
            }

            return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
        }
    }
}
