/*
 * Starts cloud synchronization for a set of streams after three checks: the node must support
 * hybrid cloud, the local node must be central, and the caller needs update access on every
 * stream. All access checks finish before any sync starts, and failures while starting an
 * individual sync are ignored.
 */
using System;
using System.Linq;
using System.Security;

using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;

using Repository.Core.Cloud;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;

using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;


namespace Repository.Core.Resource
{
    //  [API]
    //  User: Engine
    //  User: User


    //  API Action: Repository.Deprecated.StreamSync:SyncStreamsToCloud
    //  -> SecurityRuleEngine.EvaluateCondition

    internal class StreamSyncResource : IStreamSyncResource
    {
        private readonly ISecurityRuleEngine _securityRuleEngine;
        private readonly IUserContext _userContext;
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly ISystemInformation _systemInformation;
        private readonly ICloudSyncManager _cloudSyncManager;
        private readonly INodeStaticInfo _nodeInfo;

        public StreamSyncResource(ISecurityRuleEngine securityRuleEngine, IUserContext userContext, IRepositoryFactoryFacade repositoryFactory, ISystemInformation systemInformation, ICloudSyncManager cloudSyncManager, INodeStaticInfo nodeInfo)
        {
            _securityRuleEngine = securityRuleEngine;
            _userContext = userContext;
            _repositoryFactory = repositoryFactory;
            _systemInformation = systemInformation;
            _cloudSyncManager = cloudSyncManager;
            _nodeInfo = nodeInfo;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository)]
        public void SyncStreamsToCloud(Guid[] streamIds)
        {
            // Capability and node-role checks come first, so these errors are reported before any
            // stream is loaded.
            if(!_nodeInfo.Capabilities.HybridCloud)
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException("Syncing stream to cloud not supported");
            }

            if(!_systemInformation.LocalNode.IsCentral)
            {
                throw new RESTException("Sync of streams to Garvovex Sense Cloud can only be done on the central node");
            }

            // Select loads streams lazily and Any stops at the first stream the caller cannot
            // update. A single denial rejects the whole request before any sync begins, while an
            // empty array passes the check and nothing is synced.
            if (streamIds.Select(id => _repositoryFactory.GetModelRepository<Stream>().Get(id, false))
                .Any(stream => !_securityRuleEngine.EvaluateAccess(_userContext.CurrentUser(), _userContext.Environment(), stream, SecurityActions.Update, false)))
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException(global::Repository.Localization.QRS.repository_core_repository_common_modelrepository_forbidden);
            }

            // Syncs are started in the order the ids were given.
            foreach (var streamId in streamIds)
            {
                // An exception from starting one stream's sync is caught and discarded, so the
                // loop still tries the remaining ids and the caller is not told which streams
                // failed.
                try 
	            {	        
                    _cloudSyncManager.StartSyncStream(streamId);
	            }
	            catch {};
            }
        }

    }
}
