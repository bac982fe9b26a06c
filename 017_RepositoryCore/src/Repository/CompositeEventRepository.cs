/*
 * Keeps each composite event and its composite rules paired with companion operational records
 * across add, update and delete. Before a batch is added, every event and rule that lacks an
 * operational gets a newly identified one, and these are stored through their own repositories
 * under elevated privileges. Before an update, an event that arrives without an operational takes
 * the reference from its persisted copy, so an update cannot drop it. Deletion removes the events
 * through the base repository and then their operationals, both inside one transaction callback.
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
	internal class CompositeEventRepository : ModelRepository<CompositeEvent>, ICompositeEventRepository
	{
		private readonly IQSLog _log;

		/// <summary>
		/// Holds the repository used to store event operationals during adds; ExecuteDeleteMany
		/// asks the factory for a repository again rather than using this field.
		/// </summary>
		private readonly global::Repository.Domain.Repository.Common.IModelRepository<CompositeEventOperational> _operationalRepository;

		/// <summary>
		/// Stores the rule operationals created by CreateRuleOperational.
		/// </summary>
		private readonly global::Repository.Domain.Repository.Common.IModelRepository<CompositeEventRuleOperational> _ruleOperational;

		public CompositeEventRepository(
		  ITypeResolver typeResolver,
		  ITransactionRepository repository,
		  ISecurityFilter securityFilter,
		  ICollector<CompositeEvent> collector,
		  IQSLogManager logManager,
		  IRepositoryFactoryFacade repositoryFactory,
		  IAssociatedRulesUtil associatedRulesUtil,
		  IExpressionBuilder expressionBuilder,
		  IUserContext userContext,
		  IPrivileges privileges,
		  ITransactionUtility transactionUtility,
		  global::Repository.Core.INodeConfig nodeConfig,
		  IEntityValidator<CompositeEvent> validator)
		  : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
		{
			_log = logManager.GetLogger((Facility)0, typeof(CompositeEvent));
			_operationalRepository = repositoryFactory.GetModelRepository<CompositeEventOperational>();
			_ruleOperational = repositoryFactory.GetModelRepository<CompositeEventRuleOperational>();
		}

		protected override bool PreAddMany(ref List<CompositeEvent> items)
		{
			// Collects only the operationals created in this call, so one AddMany after the loop
			// stores them all; the list stays empty when every event already has an operational.
			List<CompositeEventOperational> eventOperationals = new List<CompositeEventOperational>();
			foreach (CompositeEvent compositeEvent in items)
			{
				if (compositeEvent.Operational == null)
				{
					// If creating or identifying an operational throws, the failure is logged and
					// rethrown before anything is stored, though events handled earlier in the
					// loop keep their new, unsaved operationals.
					try
					{
						using (IElevatedPrivileges elevatedPrivileges = Privileges.ElevatePrivileges())
						{
							if (compositeEvent.Operational == null)
							{
								CompositeEventOperational operational = new CompositeEventOperational();
								((AbstractRepositoryObject)operational).Identify();
								eventOperationals.Add(operational);
								compositeEvent.Operational = operational;
							}
						}
					}
					catch (Exception ex)
					{
						_log.Error(new QrsApplicationLogData(null, UserContext), QRS.repository_core_repository_compositeeventrepository_preadd_failed, ex);
						throw;
					}
				}
			}
			// Rule operationals are created and stored first, then the event operationals, both
			// under this one elevation.
			using (IElevatedPrivileges elevatedPrivileges = Privileges.ElevatePrivileges())
			{
				CreateRuleOperational(ref items);
				_operationalRepository.AddMany((IEnumerable<CompositeEventOperational>)eventOperationals, false, uint.MaxValue);
			}
			return true;
		}

		protected override bool PreUpdateMany(ref List<RepositoryObjectPair<CompositeEvent>> itemPairs)
		{
			foreach (RepositoryObjectPair<CompositeEvent> itemPair in itemPairs)
			{
				if (itemPair.Item.Operational == null)
				{
					// Example: an incoming event with Operational null, whose stored copy points
					// at operational O, ends up pointing at O again, so the existing record stays
					// linked.
					itemPair.Item.Operational = itemPair.PersistedItem.Operational;
					_log.InfoFormat(new QrsLogData(UserContext), "Composite event with id '{0}' is updated with operational property set to null. Reusing operational reference from persisted item.", ((AbstractRepositoryObject)itemPair.Item).ID);
				}
			}
			return true;
		}

		private void CreateRuleOperational(ref List<CompositeEvent> items)
		{
			List<CompositeEventRuleOperational> eventOperationals = new List<CompositeEventRuleOperational>();
			for (int index = 0; index < items.Count; ++index)
			{
				foreach (CompositeEventRule compositeRule in items[index].CompositeRules)
				{
					if (compositeRule.Operational == null)
					{
						CompositeEventRuleOperational operational = new CompositeEventRuleOperational();
						((AbstractRepositoryObject)operational).Identify();
						eventOperationals.Add(operational);
						compositeRule.Operational = operational;
					}
				}
			}
			_ruleOperational.AddMany((IEnumerable<CompositeEventRuleOperational>)eventOperationals, false, uint.MaxValue);
		}

		protected override void ExecuteDeleteMany(IEnumerable<CompositeEvent> items)
		{
			// Both deletions run inside the single RunInTransaction callback, with the events
			// deleted before their operationals.
			this.TransactionUtility.RunInTransaction((Action)(() =>
			{
				base.ExecuteDeleteMany(items);
				try
				{
					// Events with a null operational are skipped, so only existing operational
					// records are passed to DeleteMany.
					using (this.Privileges.ElevatePrivileges())
						this.RepositoryFactory.GetModelRepository<CompositeEventOperational>().DeleteMany((IEnumerable<CompositeEventOperational>)items.Where<CompositeEvent>((Func<CompositeEvent, bool>)(item => item.Operational != null)).Select<CompositeEvent, CompositeEventOperational>((Func<CompositeEvent, CompositeEventOperational>)(item => item.Operational)));
				}
				catch (PersistenceFailedException ex)
				{
					// Only persistence failures from the operational delete are rewrapped with the
					// composite event type; errors from the base delete propagate unchanged
					// because that call sits outside the try.
					throw new PersistenceFailedException(new LocalizedResource(() => QRS.repository_core_repository_eventrepository_failed_in_override_execute_delete, EventTypeEnum.Composite), ex, null);
				}
			}));
		}
	}
}
