/*
 * Requires the SYSTEM_NOTIFICATIONS capability in the user context before the get, get-all,
 * get-by-selection, add, update and delete paths overridden here pass on to the base
 * ModelRepository. It also controls LastTriggeredDate. New notifications always start at the SQL
 * minimum date. On update, users without the TriggerSystemNotification action have any change to
 * that field reverted to the stored value. Everything else is inherited from ModelRepository
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework;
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

namespace Repository.Core.Repository
{
    public class SystemNotificationRepository : ModelRepository<SystemNotification>
    {
        /// <summary>
        /// Adds no dependencies of its own and passes each one straight to the base repository.
        /// </summary>
        public SystemNotificationRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter,
            ICollector<SystemNotification> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility,
            INodeConfig nodeConfig, IEntityValidator<SystemNotification> validator) : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, 
                associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        { }

        protected override SystemNotification PreGet(Guid id, bool appendPrivileges, long privilegesFilter)
        {
            // The capability check runs before the base hook, so the base lookup runs only once
            // the check has returned normally.
            UserContext.VerifyCapabilityEnabled("SYSTEM_NOTIFICATIONS");
            return base.PreGet(id, appendPrivileges, privilegesFilter);
        }

        protected override IEnumerable<SystemNotification> ExecuteInnerGetAll(Expression expression, bool appendPrivileges, long privilegesFilter, bool setVirtualProperties, 
            Func<IQueryable<SystemNotification>, IQueryable<SystemNotification>> queryModifier, params Expression<Func<SystemNotification, object>>[] forceLoadReferenceProperties)
        {
            // Same capability check as the single get, applied to expression-based queries before
            // the base executes them.
            UserContext.VerifyCapabilityEnabled("SYSTEM_NOTIFICATIONS");
            return base.ExecuteInnerGetAll(expression, appendPrivileges, privilegesFilter, setVirtualProperties, queryModifier, forceLoadReferenceProperties);
        }

        protected override IEnumerable<SystemNotification> ExecuteGetAllBySelection(Guid selectionId, Expression expression = null,
            bool appendPrivileges = false, bool setVirtualProperties = true)
        {
            // Selection-based reads get the same check, so a selection id does not bypass the
            // capability.
            UserContext.VerifyCapabilityEnabled("SYSTEM_NOTIFICATIONS");
            return base.ExecuteGetAllBySelection(selectionId, expression, appendPrivileges, setVirtualProperties);
        }

        protected override bool PreAddMany(ref List<SystemNotification> items)
        {
            // The capability is checked once per batch, before any item in it is modified.
            UserContext.VerifyCapabilityEnabled("SYSTEM_NOTIFICATIONS");
            foreach (var item in items)
            {
                // Whatever LastTriggeredDate the caller sent is overwritten, so every added item
                // starts from the SQL minimum date rather than a client-supplied value.
                item.LastTriggeredDate = DateTimeUtilities.SQLMinValue;
            }
            return base.PreAddMany(ref items);
        }

        protected override bool PreUpdateMany(ref List<RepositoryObjectPair<SystemNotification>> itemPairs)
        {
            UserContext.VerifyCapabilityEnabled("SYSTEM_NOTIFICATIONS");
            // IsAnySet lets the update through unchanged only for callers holding
            // TriggerSystemNotification; for everyone else each pair is corrected below.
            if (!UserContext.UserActions.IsAnySet(UserActions.TriggerSystemNotification))
            {
                // Prevent anyone having permission to edit or read from setting LastTriggeredDate...
                foreach (var itemPair in itemPairs.Where(itemPair => itemPair.Item.LastTriggeredDate != itemPair.PersistedItem.LastTriggeredDate))
                {
                    // Copying the persisted value back keeps the caller's other edits. For
                    // example, a pair that changed both a text field and LastTriggeredDate keeps
                    // the text change and loses only the date change.
                    itemPair.Item.LastTriggeredDate = itemPair.PersistedItem.LastTriggeredDate;
                }
            }
            // The base update receives the corrected pairs, so the reverted dates are what it
            // validates and stores.
            return base.PreUpdateMany(ref itemPairs);
        }

        protected override void ExecuteDeleteMany(IEnumerable<SystemNotification> items)
        {
            // Deletion checks the capability before the base removes anything.
            UserContext.VerifyCapabilityEnabled("SYSTEM_NOTIFICATIONS");
            base.ExecuteDeleteMany(items);
        }
    }
}
