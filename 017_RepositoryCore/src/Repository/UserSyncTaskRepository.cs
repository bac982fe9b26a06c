/*
 * Stores user sync tasks and keeps each task's operational record and last execution result in
 * step with it. Before an add, tasks missing either one get a result created by the task helper
 * and saved through the operational repository. Before an update, a null operational reference is
 * restored from the persisted task. Delete runs in one transaction: the base task delete first,
 * then execution results, then operational records. Logging goes to the user management facility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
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
    internal class UserSyncTaskRepository : ModelRepository<UserSyncTask>, IUserSyncTaskRepository
    {
        /// <summary>
        /// Bound to Facility.UserMan in the constructor and used for both the failure entry and the
        /// update info entry.
        /// </summary>
        private readonly IQSLog _userManlog;
        /// <summary>
        /// Resolved once in the constructor for PreAddMany; ExecuteDeleteMany resolves its own
        /// instance from RepositoryFactory.
        /// </summary>
        private readonly IModelRepository<UserSyncTaskOperational> _operationalRepository;
        private readonly ITaskHelper _taskRepositoryHelper;

        public UserSyncTaskRepository(ITypeResolver typeResolver, ITransactionRepository repository,
            ISecurityFilter securityFilter, ICollector<UserSyncTask> collector, IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges,
            ITransactionUtility transactionUtility, INodeConfig nodeConfig,
            IEntityValidator<UserSyncTask> validator, ITaskHelper taskRepositoryHelper)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory,
                associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            var taskFacility = Facility.UserMan;
            _userManlog = logManager.GetLogger(taskFacility, typeof(UserSyncTaskRepository));
            _operationalRepository = repositoryFactory.GetModelRepository<UserSyncTaskOperational>();
            _taskRepositoryHelper = taskRepositoryHelper;
        }

        /// <summary>
        /// Always returns true, so a failure is reported only through the rethrown exception.
        /// </summary>
        protected override bool PreAddMany(ref List<UserSyncTask> items)
        {
            foreach (var item in items)
            {
                if (item.Operational == null || item.Operational.LastExecutionResult == null)
                {
                    try
                    {
                        using (Privileges.ElevatePrivileges())
                        {
                            // A fresh record is created with its result already set and identified
                            // before Add. Once it is assigned to the task, the next check sees the
                            // result and skips the update.
                            if (item.Operational == null)
                            {
                                var operational = new UserSyncTaskOperational
                                {
                                    LastExecutionResult = _taskRepositoryHelper.CreateExecutionResult(item.ID, Guid.Empty)
                                };
                                operational.Identify();
                                _operationalRepository.Add(operational);
                                item.Operational = operational;
                            }
                            // Covers an existing operational record with no result: the result is
                            // attached and the record updated, not re-added.
                            if (item.Operational.LastExecutionResult == null)
                            {
                                item.Operational.LastExecutionResult = _taskRepositoryHelper.CreateExecutionResult(item.ID, Guid.Empty);
                                _operationalRepository.Update(item.Operational);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs to the user management log, then a bare throw rethrows the original
                        // exception.
                        _userManlog.Error(new QrsLogData(UserContext), QRS.repository_core_repository_usersyntaskrepository_add_executionresult_failed, ex);
                        throw;
                    }
                }
            }
            return true;
        }

        protected override bool PreUpdateMany(ref List<RepositoryObjectPair<UserSyncTask>> itemPairs)
        {
            foreach (var pair in itemPairs)
            {
                // Without this the update would clear the task's operational link, so the
                // persisted reference is copied over and the copy logged at info level.
                if (pair.Item.Operational == null)
                {
                    pair.Item.Operational = pair.PersistedItem.Operational;
                    _userManlog.InfoFormat(new QrsLogData(UserContext),
                        "User sync task with id '{0}' is updated with operational property set to null. Reusing operational reference from persisted task.", pair.Item.ID);
                }
            }
            return true;
        }

        protected override void ExecuteDeleteMany(IEnumerable<UserSyncTask> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                // Runs outside the try, so a PersistenceFailedException from the task delete
                // itself reaches the caller unwrapped; only the dependent deletes below are
                // wrapped.
                base.ExecuteDeleteMany(items);

                try
                {
                    // Execution results are removed by task ID before the operational records.
                    _taskRepositoryHelper.DeleteExecutionResultByTask(items.Select(item => item.ID));

                    using (Privileges.ElevatePrivileges())
                    {
                        var operationalRepository = RepositoryFactory.GetModelRepository<UserSyncTaskOperational>();
                        // Tasks with a null Operational contribute nothing to this delete.
                        operationalRepository.DeleteMany(items.Where(item => item.Operational != null).Select(item => item.Operational));
                    }
                }
                catch (PersistenceFailedException ex)
                {
                    var taskType = TaskTypeEnum.UserSync;
                    throw new PersistenceFailedException(new LocalizedResource(() => QRS.repository_core_repository_taskrepository_failed_in_override_execute_delete, taskType), ex);
                }
            });
        }
    }
}
