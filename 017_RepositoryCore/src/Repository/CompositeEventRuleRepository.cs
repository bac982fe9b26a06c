/*
 * Keeps each composite event rule paired with a companion operational record across add, update
 * and delete. Adds give every rule that lacks an operational a newly identified one and store
 * those through the operational repository under elevated privileges. Updates that arrive without
 * an operational reuse the persisted reference. Deletes remove the rules and then their
 * operationals within one transaction callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Localization;

namespace Repository.Core.Repository
{
	internal class CompositeEventRuleRepository : ModelRepository<CompositeEventRule>, ICompositeEventRuleRepository
	{
		private readonly IQSLog _log;

		/// <summary>
		/// Resolved once here and used by PreAddMany; deletion fetches its own instance from the
		/// factory.
		/// </summary>
		private readonly global::Repository.Domain.Repository.Common.IModelRepository<CompositeEventRuleOperational> _operationalRepository;

		public CompositeEventRuleRepository(
		  ITypeResolver typeResolver,
		  ITransactionRepository repository,
		  ISecurityFilter securityFilter,
		  ICollector<CompositeEventRule> collector,
		  IQSLogManager logManager,
		  IRepositoryFactoryFacade repositoryFactory,
		  IAssociatedRulesUtil associatedRulesUtil,
		  IExpressionBuilder expressionBuilder,
		  IUserContext userContext,
		  IPrivileges privileges,
		  ITransactionUtility transactionUtility,
		  global::Repository.Core.INodeConfig nodeConfig,
		  IEntityValidator<CompositeEventRule> validator)
		  : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
		{
			_log = logManager.GetLogger((Facility)0, typeof(CompositeEventRule));
			_operationalRepository = repositoryFactory.GetModelRepository<CompositeEventRuleOperational>();
		}

		protected override bool PreAddMany(ref List<CompositeEventRule> items)
		{
			// Only operationals created in this call are gathered, so a single AddMany after the
			// loop stores them.
			List<CompositeEventRuleOperational> eventRuleOperationals = new List<CompositeEventRuleOperational>();
			foreach (CompositeEventRule compositeEventRule in items)
			{
				if (compositeEventRule.Operational == null)
				{
					// A failure while creating or identifying an operational is logged and
					// rethrown before any operational is stored.
					try
					{
						using (IElevatedPrivileges elevatedPrivileges = Privileges.ElevatePrivileges())
						{
							if (compositeEventRule.Operational == null)
							{
								CompositeEventRuleOperational operational = new CompositeEventRuleOperational();
								((AbstractRepositoryObject)operational).Identify();
								eventRuleOperationals.Add(operational);
								compositeEventRule.Operational = operational;
							}
						}
					}
					catch (Exception ex)
					{
						_log.Error(new QrsApplicationLogData(null, UserContext), QRS.repository_core_repository_compositeeventrulerepository_preadd_failed, ex);
						throw;
					}
				}
			}
			// Runs even when the list is empty, which happens when every incoming rule already had
			// an operational.
			using (IElevatedPrivileges elevatedPrivileges = Privileges.ElevatePrivileges())
				_operationalRepository.AddMany((IEnumerable<CompositeEventRuleOperational>)eventRuleOperationals, false, uint.MaxValue);
			return true;
		}

		protected override bool PreUpdateMany(ref List<RepositoryObjectPair<CompositeEventRule>> itemPairs)
		{
			foreach (RepositoryObjectPair<CompositeEventRule> itemPair in itemPairs)
			{
				if (itemPair.Item.Operational == null)
				{
					// Example: a rule sent with Operational null, whose persisted copy references
					// operational O, is reassigned O, keeping the stored link intact instead of
					// clearing it.
					itemPair.Item.Operational = itemPair.PersistedItem.Operational;
					_log.InfoFormat(new QrsLogData(UserContext), "Composite event rule with id '{0}' is updated with operational property set to null. Reusing operational reference from persisted item.", ((AbstractRepositoryObject)itemPair.Item).ID);
				}
			}
			return true;
		}

		protected override void ExecuteDeleteMany(IEnumerable<CompositeEventRule> items)
		{
			this.TransactionUtility.RunInTransaction((Action)(() =>
			{
				// The rules are deleted first, then their operationals, in the same transaction
				// callback.
				base.ExecuteDeleteMany(items);
				try
				{
					// Rules without an operational contribute nothing to this delete.
					using (this.Privileges.ElevatePrivileges())
						this.RepositoryFactory.GetModelRepository<CompositeEventRuleOperational>().DeleteMany((IEnumerable<CompositeEventRuleOperational>)items.Where<CompositeEventRule>((Func<CompositeEventRule, bool>)(item => item.Operational != null)).Select<CompositeEventRule, CompositeEventRuleOperational>((Func<CompositeEventRule, CompositeEventRuleOperational>)(item => item.Operational)));
				}
				catch (PersistenceFailedException ex)
				{
					// Only a persistence failure in the operational delete is rewrapped; errors
					// from the base delete escape as they are.
					throw new PersistenceFailedException(new LocalizedResource(() => QRS.repository_core_repository_compositeeventrulerepository_failed_in_override_execute_delete, EventTypeEnum.Composite), ex, null);
				}
			}));
		}
	}
}
