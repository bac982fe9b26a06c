/*
 * Stores reload tasks and keeps each task's operational record, last execution result, service and
 * audit log entries and cross-task composite events consistent. Before an add, tasks missing an
 * operational record or a last execution result get one built from the task's ID and its app's ID.
 * A failure there is written to the service log and the application log, then rethrown. Before an
 * update, a null operational reference is taken from the persisted task. Delete runs in one
 * transaction: base delete, execution results, per-task audit entries, operational records, and
 * last any composite event on another task that would be left with no live rules.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Helper;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Repository
{
    internal class ReloadTaskRepository : ModelRepository<ReloadTask>, IReloadTaskRepository
    {
        private readonly IQSLog _log;
        /// <summary>
        /// Resolved once in the constructor and used only by PreAddMany; the delete path gets its
        /// operational repository from RepositoryFactory instead.
        /// </summary>
        private readonly IModelRepository<ReloadTaskOperational> _operationalRepository;
        private readonly ITaskHelper _taskRepositoryHelper;
        /// <summary>
        /// Writes the service log entry for a failed add and the audit entries for deletes.
        /// </summary>
        private readonly ILogMaster _logMaster;
        private readonly IUserContext _userContext;

        public ReloadTaskRepository(ITypeResolver typeResolver, ITransactionRepository repository,
            ISecurityFilter securityFilter, ICollector<ReloadTask> collector, IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges,
            ITransactionUtility transactionUtility, INodeConfig nodeConfig,
            IEntityValidator<ReloadTask> validator, ITaskHelper taskRepositoryHelper, ILogMaster logMaster)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory,
                associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            var taskFacility = Facility.General;
            _log = logManager.GetLogger(taskFacility, typeof(ReloadTaskRepository));
            _operationalRepository = repositoryFactory.GetModelRepository<ReloadTaskOperational>();
            _taskRepositoryHelper = taskRepositoryHelper;
            _logMaster = logMaster;
            _userContext = userContext;
        }

        /// <summary>
        /// Always returns true; failures show up only as the rethrown exception.
        /// </summary>
        protected override bool PreAddMany(ref List<ReloadTask> items)
        {
            foreach (var item in items)
            {
                if (item.Operational == null || item.Operational.LastExecutionResult == null)
                {
                    try
                    {
                        using (Privileges.ElevatePrivileges())
                        {
                            // Both this branch and the one below read item.App.ID, so a task
                            // reaching here needs a non-null App. Otherwise the resulting
                            // exception goes through the catch below.
                            if (item.Operational == null)
                            {
                                var operational = new ReloadTaskOperational
                                {
                                    LastExecutionResult = _taskRepositoryHelper.CreateExecutionResult(item.ID, item.App.ID)
                                };
                                // Identify gives the new record an identity before Add, and
                                // assigning it to the task means the next check finds a result and
                                // skips the update.
                                operational.Identify();
                                _operationalRepository.Add(operational);
                                item.Operational = operational;
                            }
                            // Handles an existing operational record that lacks a result: the
                            // result is attached and the record updated in place.
                            if (item.Operational.LastExecutionResult == null)
                            {
                                item.Operational.LastExecutionResult = _taskRepositoryHelper.CreateExecutionResult(item.ID, item.App.ID);
                                _operationalRepository.Update(item.Operational);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Records the failure in the service log under the reload task use case,
                        // with the task's ID and name, result code -1 and the exception message,
                        // before the application log entry.
                        if (item != null)
                        {
                            _logMaster.AddServiceLogging(LogManager, GetType(), QSLogLevel.Error, _userContext, item.ID.ToString(), item.Name,
                                "/qrs/reloadtask", UseCase.ReloadTask, -1, ex.Message,
                                string.Format(CultureInfo.InvariantCulture, "QRS reload task execution failed for reload task id '{0}', reload task name '{1}'", item.ID, item.Name), null);
                        }
                        else
                        {
                            _logMaster.AddServiceLogging(LogManager, GetType(), QSLogLevel.Error, _userContext, "0", null,
                                "/qrs/reloadtask", UseCase.ReloadTask, -1, ex.Message,
                                string.Format(CultureInfo.InvariantCulture, "QRS reload task execution failed for reload task. No available reload task item"), null);
                        }

                        _log.Error(new QrsApplicationLogData(null, UserContext), QRS.repository_core_repository_reloadtaskrepository_add_executionresult_failed, ex);
                        // A bare throw keeps the original exception and stack trace for the
                        // caller.
                        throw;
                    }
                }
            }
            return true;
        }

        protected override bool PreUpdateMany(ref List<RepositoryObjectPair<ReloadTask>> itemPairs)
        {
            foreach (var pair in itemPairs)
            {
                // A null Operational on the incoming task would drop the link, so the persisted
                // task's reference is reused and the copy logged at info level.
                if (pair.Item.Operational == null)
                {
                    pair.Item.Operational = pair.PersistedItem.Operational;
                    _log.InfoFormat(new QrsLogData(UserContext),
                        "Reload task with id '{0}' is updated with operational property set to null. Reusing operational reference from persisted task.", pair.Item.ID);
                }
            }
            return true;
        }

        protected override void ExecuteDeleteMany(IEnumerable<ReloadTask> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                // Here the tasks themselves are removed first, and the dependent execution results
                // and operational records after them, all inside the same transaction.
                base.ExecuteDeleteMany(items);

                try
                {
                    _taskRepositoryHelper.DeleteExecutionResultByTask(items.Select(item => item.ID));

                    using (Privileges.ElevatePrivileges())
                    {
                        // One audit entry per task that has an operational record, with code 0 and
                        // "Success". These entries are written before those records are deleted.
                        foreach (var item in items.Where(item => item.Operational != null))
                        {
                            _logMaster.AddAuditActivityLogging(LogManager, GetType(), _userContext, item.ID.ToString(), item.Name, "/qrs/reloadtask",
                                UseCase.DeleteReloadTask, 0, "Success",
                                string.Format(CultureInfo.InvariantCulture, "Task with id '{0} and name '{1} was deleted by '{2}'", item.ID, item.Name, _userContext.CurrentRealUser().UserName()),
                                null, false, QSLogLevel.Error);
                        }

                        // A new repository instance is resolved here rather than the field; tasks
                        // with a null Operational are skipped.
                        RepositoryFactory.GetModelRepository<ReloadTaskOperational>()
                            .DeleteMany(items.Where(item => item.Operational != null).Select(item => item.Operational));
                    }
                }
                catch (PersistenceFailedException ex)
                {
                    // The failure audit entry names only the first task in the batch, with a null
                    // name. It carries the exception's HResult and the exception itself before the
                    // error is wrapped with the reload task type.
                    var failedItem = items.FirstOrDefault();
                    _logMaster.AddAuditActivityLogging(LogManager, GetType(), _userContext, failedItem.ID.ToString(), null, "/qrs/reloadtask",
                        UseCase.DeleteReloadTask, ex.HResult, ex.Message,
                        string.Format(CultureInfo.InvariantCulture, "Failed to delete task with id '{0} and name '{1} by '{2}'", failedItem.ID, null, _userContext.CurrentRealUser().UserName()),
                        ex, true, QSLogLevel.Error);
                    var taskType = TaskTypeEnum.Reload;
                    throw new PersistenceFailedException(new LocalizedResource(() => QRS.repository_core_repository_taskrepository_failed_in_override_execute_delete, taskType), ex);
                }

                // Runs after the dependent deletes and still inside the transaction, so the state
                // checks below see earlier deletions made in it.
                using (Privileges.ElevatePrivileges())
                {
                    var events = new List<CompositeEvent>();
                    foreach (var reloadtask in items)
                    {
                        // Each rule here links this task to a composite event; the event is
                        // followed only when it belongs to a different reload task.
                        foreach (var rule in reloadtask.CompositeEventRules)
                        {
                            if (rule.CompositeEvent?.ReloadTask != null && rule.CompositeEvent?.ReloadTask.ID != reloadtask.ID)
                            {
                                // Composite event is deleted once all of its rules are being deleted
                                var compositeEvent = Repository.Find<CompositeEvent>(x => x.ID == rule.CompositeEvent.ID).ToList().FirstOrDefault();
                                // The event is queued only if every one of its rules is either
                                // this rule or already marked Deleted in the transaction. For
                                // example, an event with rules A and B, where A is being removed
                                // and B is already deleted, is queued. If B is still live, the
                                // event is kept.
                                if (compositeEvent != null && compositeEvent.CompositeRules.All(x => x.ID == rule.ID || TransactionUtility.GetItemState<CompositeEventRule>(x.ID) == TransactionItemState.Deleted))
                                {
                                    events.Add(compositeEvent);
                                }
                            }
                        }
                    }

                    // An empty list is passed as-is when no composite event qualifies.
                    RepositoryFactory.GetModelRepository<CompositeEvent>().DeleteMany(events);
                }
            });
        }
    }
}
