/*
 * Keeps each schema event paired with a companion operational record across add, update and
 * delete. Adds create and identify an operational for every event missing one and store them in a
 * single batch under elevated privileges. Updates without an operational reuse the persisted one
 * and log the substitution. Deletes remove the events and then their operationals inside one
 * transaction, rewrapping persistence failures from the second step with the schema event type.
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
	internal class SchemaEventRepository : ModelRepository<SchemaEvent>, ISchemaEventRepository
	{
		private readonly IQSLog _log;

		/// <summary>
		/// Used to store new operationals during adds; the delete path resolves a repository from
		/// the factory instead.
		/// </summary>
		private readonly global::Repository.Domain.Repository.Common.IModelRepository<SchemaEventOperational> _operationalRepository;

		public SchemaEventRepository(
		  ITypeResolver typeResolver,
		  ITransactionRepository repository,
		  ISecurityFilter securityFilter,
		  ICollector<SchemaEvent> collector,
		  IQSLogManager logManager,
		  IRepositoryFactoryFacade repositoryFactory,
		  IAssociatedRulesUtil associatedRulesUtil,
		  IExpressionBuilder expressionBuilder,
		  IUserContext userContext,
		  IPrivileges privileges,
		  ITransactionUtility transactionUtility,
		  global::Repository.Core.INodeConfig nodeConfig,
		  IEntityValidator<SchemaEvent> validator)
		  : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
		{
			_log = logManager.GetLogger((Facility)0, typeof(SchemaEventRepository));
			_operationalRepository = repositoryFactory.GetModelRepository<SchemaEventOperational>();
		}

		protected override bool PreAddMany(ref List<SchemaEvent> items)
		{
			// Gathers only the operationals created in this call; events that already carry one
			// are left untouched and add nothing.
			List<SchemaEventOperational> eventOperationals = new List<SchemaEventOperational>();
			foreach (SchemaEvent schemaEvent in items)
			{
				if (schemaEvent.Operational == null)
				{
					// Any exception here is logged with the current user context and rethrown, so
					// no operational from this batch is stored.
					try
					{
						using (IElevatedPrivileges elevatedPrivileges = Privileges.ElevatePrivileges())
						{
							if (schemaEvent.Operational == null)
							{
								SchemaEventOperational operational = new SchemaEventOperational();
								((AbstractRepositoryObject)operational).Identify();
								eventOperationals.Add(operational);
								schemaEvent.Operational = operational;
							}
						}
					}
					catch (Exception ex)
					{
						_log.Error(new QrsApplicationLogData(null, UserContext), QRS.repository_core_repository_schemaeventrepository_preadd_failed, ex);
						throw;
					}
				}
			}
			// Runs under its own elevation after the loop, separate from the per-item elevations
			// above.
			using (IElevatedPrivileges elevatedPrivileges = Privileges.ElevatePrivileges())
				_operationalRepository.AddMany((IEnumerable<SchemaEventOperational>)eventOperationals, false, uint.MaxValue);
			return true;
		}

		protected override bool PreUpdateMany(ref List<RepositoryObjectPair<SchemaEvent>> itemPairs)
		{
			foreach (RepositoryObjectPair<SchemaEvent> itemPair in itemPairs)
			{
				if (itemPair.Item.Operational == null)
				{
					// Example: an incoming event with Operational null, whose persisted copy
					// references O, gets O back, so the update never unlinks the stored
					// operational.
					itemPair.Item.Operational = itemPair.PersistedItem.Operational;
					_log.InfoFormat(new QrsLogData(UserContext), "Schema event with id '{0}' is updated with operational property set to null. Reusing operational reference from persisted item.", ((AbstractRepositoryObject)itemPair.Item).ID);
				}
			}
			return true;
		}

		protected override void ExecuteDeleteMany(IEnumerable<SchemaEvent> items)
		{
			this.TransactionUtility.RunInTransaction((Action)(() =>
			{
				// Events are deleted before their operationals, within the same callback.
				base.ExecuteDeleteMany(items);
				try
				{
					// Null operationals are filtered out before DeleteMany.
					using (this.Privileges.ElevatePrivileges())
						this.RepositoryFactory.GetModelRepository<SchemaEventOperational>().DeleteMany((IEnumerable<SchemaEventOperational>)items.Where<SchemaEvent>((Func<SchemaEvent, bool>)(item => item.Operational != null)).Select<SchemaEvent, SchemaEventOperational>((Func<SchemaEvent, SchemaEventOperational>)(item => item.Operational)));
				}
				catch (PersistenceFailedException ex)
				{
					throw new PersistenceFailedException(new LocalizedResource(() => QRS.repository_core_repository_eventrepository_failed_in_override_execute_delete, EventTypeEnum.Schema), ex, null);
				}
			}));
		}
	}
}
