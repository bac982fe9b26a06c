/*
 * Stores DataConnection entities and forbids changing a connection's Type through an update. Apart
 * from that one check on bulk updates, all behaviour comes from the base ModelRepository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository
{
    /// <summary>
    /// A <see cref="AbstractModelRepository{T,TK}"/> that provides functionality for the <see cref="DataConnection"/> entity.
    /// </summary>
    internal class DataConnectionRepository : ModelRepository<DataConnection>, IDataConnectionRepository
    {
        /// <summary>
        /// Main constructor of the <see cref="DataConnectionRepository"/>
        /// </summary>
        public DataConnectionRepository(ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<DataConnection> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<DataConnection> validator) :
            base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
        }

        /// <summary>
        /// Throws if the <see cref="DataConnection.Type"/> is updated.
        /// </summary>
        protected override IEnumerable<DataConnection> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<DataConnection>> itemPairs)
        {
            // Each pair's incoming Type is compared with the persisted Type using Equals. A single
            // changed pair aborts the whole batch before the base update runs, so no item in it is
            // updated.
            if (itemPairs.Any(pair => !pair.Item.Type.Equals(pair.PersistedItem.Type)))
            {
                // The localized message is passed as a lambda, so the text is only resolved when
                // the exception needs it.
                throw new SecurityException(() => Localization.QRS.repository_core_repository_dataconnection_typechange_not_allowed);
            }

            // This point is reached only when every pair keeps its Type, and the batch is then
            // updated unchanged by the base implementation.
            return base.ExecuteUpdateMany(itemPairs);
        }
    }
}
