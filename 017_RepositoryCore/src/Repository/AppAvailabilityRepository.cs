using System;
using System.Collections.Generic;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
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
using Repository.Core.Exceptions;

namespace Repository.Core.Repository
{
    /// <summary>
    /// This endpoint is unavailable on nodes with shared persistence. Get, add and update are
    /// refused there, but delete has no check here.
    /// </summary>
    internal class AppAvailabilityRepository : ModelRepository<AppAvailability>, IAppAvailabilityRepository
    {
        private readonly INodeStaticInfo _nodeInfo;

        public AppAvailabilityRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, ICollector<AppAvailability> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeStaticInfo nodeInfo, INodeConfig nodeConfig, IEntityValidator<AppAvailability> validator) : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            _nodeInfo = nodeInfo;
        }

        protected override bool PreAddMany(ref List<AppAvailability> items)
        {
            EndpointValidation();
            return base.PreAddMany(ref items);
        }

#if false // PreAddRange belongs to a batch add path (AddRange) the repository base does not have
        protected override bool PreAddRange(ref IEnumerable<AppAvailability> items)
        {
            EndpointValidation();
            return base.PreAddRange(ref items);
        }
#endif

        /// <summary>
        /// Single reads are guarded too, so the entity cannot be fetched by id on such nodes.
        /// </summary>
        protected override AppAvailability PreGet(Guid id, bool appendPrivileges, long privilegesFilter)
        {
            EndpointValidation();
            return base.PreGet(id, appendPrivileges, privilegesFilter);
        }

        protected override bool PreUpdateMany(ref List<RepositoryObjectPair<AppAvailability>> itemPairs)
        {
            EndpointValidation();
            return base.PreUpdateMany(ref itemPairs);
        }

        private void EndpointValidation()
        {
            // Not-found is thrown rather than a security error, so callers see the endpoint as
            // absent.
            if (_nodeInfo.Capabilities.SharedPersistence)
            {
                throw new EntityNotFoundException(() => "Endpoint not enabled");
            }
        }
    }
}
