using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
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

using System.Collections.Generic;

namespace Repository.Core.Repository
{
    /// <summary>
    /// Adds are refused unless the "SSE" capability is enabled. Reads, updates and deletes are not
    /// checked here.
    /// </summary>
    internal class AnalyticConnectionRepository : ModelRepository<AnalyticConnection>, IAnalyticConnectionRepository
    {
        public AnalyticConnectionRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, ICollector<AnalyticConnection> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeInfo, IEntityValidator<AnalyticConnection> validator)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeInfo, validator) { }

        protected override bool PreAddMany(ref List<AnalyticConnection> items)
        {
            // The check runs before the base hook, so a disabled capability stops the add before
            // any base pre-processing.
            ValidateEndpointEnabled();
            return base.PreAddMany(ref items);
        }

#if false // PreAddRange belongs to a batch add path (AddRange) the repository base does not have
        /// <summary>
        /// Both batch add paths are guarded, since either one can be used to add connections.
        /// </summary>
        protected override bool PreAddRange(ref IEnumerable<AnalyticConnection> items)
        {
            ValidateEndpointEnabled();
            return base.PreAddRange(ref items);
        }
#endif

        private void ValidateEndpointEnabled()
        {
            UserContext.VerifyCapabilityEnabled("SSE");
        }
    }
}
