/*
 * Stores external program tasks and keeps each task's operational record and last execution result
 * in step with it. Before an add, any task that has no operational record or no last execution
 * result gets one built by the task helper and saved through the operational repository. Before an
 * update, a null operational reference is filled in from the persisted copy. Delete runs in a
 * single transaction: execution results go first, then operational records, then the tasks through
 * the base delete.
 */
using System;
using System.Collections.Generic;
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
    internal class ExternalProgramTaskRepository : ModelRepository<ExternalProgramTask>, IExternalProgramTaskRepository
    {
        private readonly IQSLog _log;
        /// <summary>
        /// Resolved once in the constructor and used only by PreAddMany; ExecuteDeleteMany asks
        /// RepositoryFactory for its own instance instead.
        /// </summary>
        private readonly IModelRepository<ExternalProgramTaskOperational> _operationalRepository;
        private readonly ITaskHelper _taskRepositoryHelper;

        public ExternalProgramTaskRepository(ITypeResolver typeResolver, ITransactionRepository repository,
            ISecurityFilter securityFilter, ICollector<ExternalProgramTask> collector, IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges,
            ITransactionUtility transactionUtility, INodeConfig nodeConfig,
            IEntityValidator<ExternalProgramTask> validator, ITaskHelper taskRepositoryHelper)
            : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory,
                associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeConfig, validator)
        {
            var taskFacility = Facility.General;
            _log = logManager.GetLogger(taskFacility, typeof(ExternalProgramTaskRepository));
            _operationalRepository = repositoryFactory.GetModelRepository<ExternalProgramTaskOperational>();
            _taskRepositoryHelper = taskRepositoryHelper;
        }

        /// <summary>
        /// Walks the whole batch before it is added. It always returns true, so a failure shows up
        /// only as the rethrown exception.
        /// </summary>
        protected override bool PreAddMany(ref List<ExternalProgramTask> items)
        {
            foreach (var item in items)
            {
                // The null-conditional treats a null Operational as a missing result, so one test
                // covers both cases that need work.
                if (item.Operational?.LastExecutionResult == null)
                {
                    try
                    {
                        using (Privileges.ElevatePrivileges())
                        {
                            // The new record already carries its result and gets an identity from
                            // Identify before Add. The check below then sees a result and does not
                            // update the record again.
                            if (item.Operational == null)
                            {
                                var operational = new ExternalProgramTaskOperational
                                {
                                    LastExecutionResult = _taskRepositoryHelper.CreateExecutionResult(item.ID, Guid.Empty)
                                };
                                operational.Identify();
                                _operationalRepository.Add(operational);
                                item.Operational = operational;
                            }
                            // Reached only for an existing record that has no result: the result
                            // is attached and the record is updated, not added.
                            if (item.Operational.LastExecutionResult == null)
                            {
                                item.Operational.LastExecutionResult = _taskRepositoryHelper.CreateExecutionResult(item.ID, Guid.Empty);
                                _operationalRepository.Update(item.Operational);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs against the application log and then uses a bare throw, so the
                        // caller gets the original exception and stack trace.
                        _log.Error(new QrsApplicationLogData(null, UserContext), QRS.repository_core_repository_externalprogramtaskrepository_add_executionresult_failed, ex);
                        throw;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs before the batch is updated and always returns true.
        /// </summary>
        protected override bool PreUpdateMany(ref List<RepositoryObjectPair<ExternalProgramTask>> itemPairs)
        {
            foreach (var pair in itemPairs)
            {
                // An incoming task with a null Operational would lose its link, so the persisted
                // task's reference is copied in and the copy is logged at info level.
                if (pair.Item.Operational == null)
                {
                    pair.Item.Operational = pair.PersistedItem.Operational;
                    _log.InfoFormat(new QrsLogData(UserContext),
                        "External program task with id '{0}' is updated with operational property set to null. Reusing operational reference from persisted task.", pair.Item.ID);
                }
            }
            return true;
        }

        /// <summary>
        /// All steps share one transaction, so the lambda's work is one unit.
        /// </summary>
        protected override void ExecuteDeleteMany(IEnumerable<ExternalProgramTask> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                try
                {
                    // Execution results are deleted by task ID before the operational records and
                    // before the tasks themselves.
                    _taskRepositoryHelper.DeleteExecutionResultByTask(items.Select(item => item.ID));

                    using (Privileges.ElevatePrivileges())
                    {
                        var operationalRepository = RepositoryFactory.GetModelRepository<ExternalProgramTaskOperational>();
                        // Tasks without an operational record are left out of this delete.
                        operationalRepository.DeleteMany(items.Where(item => item.Operational != null).Select(item => item.Operational));
                    }
                }
                catch (PersistenceFailedException ex)
                {
                    var taskType = TaskTypeEnum.ExternalProgram;
                    throw new PersistenceFailedException(new LocalizedResource(() => QRS.repository_core_repository_taskrepository_failed_in_override_execute_delete, taskType), ex);
                }

                // Sits outside the try, so a failure in the base task delete is not wrapped.
                base.ExecuteDeleteMany(items);
            });
        }
    }
}
