/*
 * Stores file extension records and normalizes each Name as it comes in, trimming whitespace and
 * lowercasing with the invariant culture. Both the add and the update path apply this, so a value
 * such as " .PDF " is stored as ".pdf" whichever path writes it.
 */
using System.Collections.Generic;

using Garvovex.Sense.Common;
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
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository
{
    internal class FileExtensionRepository : ModelRepository<FileExtension>
    {
        public FileExtensionRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<FileExtension> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<FileExtension> validator)
            : base(
                typeResolver,
                repository,
                securityFilter,
                collector,
                logManager,
                repositoryFactory,
                associatedRulesUtil,
                expressionBuilder,
                userContext,
                privileges,
                transactionUtility,
                nodeConfig,
                validator)
        {

        }

        /// <summary>
        /// Normalizes each name in place before the batch is added. Nothing is rejected here, and
        /// the method always returns true.
        /// </summary>
        protected override bool PreAddMany(ref List<FileExtension> items)
        {
            foreach (var item in items)
            {
                item.Name = item.Name.Trim().ToLowerInvariant();
            }
            return true;
        }

        /// <summary>
        /// Applies the same trim and lowercase to each incoming item before the base update writes
        /// it; the stored copy in each pair is left untouched.
        /// </summary>
        protected override IEnumerable<FileExtension> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<FileExtension>> itemPairs)
        {
            foreach (var itemPair in itemPairs)
            {
                itemPair.Item.Name = itemPair.Item.Name.Trim().ToLowerInvariant();
            }
            return base.ExecuteUpdateMany(itemPairs);
        }
    }
}
