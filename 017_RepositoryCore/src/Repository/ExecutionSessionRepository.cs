/*
 * Deletes execution sessions and then queues cleanup of their execution results as background
 * work. The task IDs are taken from each session's ExecutionResult before the rows are deleted.
 * They are passed to the injected factory to build an ExecutionResultMaintenance job, which is
 * handed to the background work manager at Background priority.
 */
using Repository.Core.BackgroundWork;
using Repository.Core.Expressions;
using Repository.Core.Maintenance.ExecutionResults;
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
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;

namespace Repository.Core.Repository
{
    internal class ExecutionSessionRepository : ModelRepository<ExecutionSession>, IExecutionSessionRepository
    {
        private readonly IBackgroundWorkManager _backgroundWorkManager;
        /// <summary>
        /// Builds one maintenance job for a given set of task IDs; it is called once per delete
        /// batch.
        /// </summary>
        private readonly Func<IEnumerable<Guid>, ExecutionResultMaintenance> _executionResultMaintenanceProvider;

        public ExecutionSessionRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<ExecutionSession> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<ExecutionSession> validator,
            IBackgroundWorkManager backgroundWorkManager,
            Func<IEnumerable<Guid>, ExecutionResultMaintenance> executionResultMaintenanceProvider)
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
            _backgroundWorkManager = backgroundWorkManager;
            _executionResultMaintenanceProvider = executionResultMaintenanceProvider;
        }

        /// <summary>
        /// The task IDs are put into a list with ToList before base.ExecuteDeleteMany runs. This
        /// means session.ExecutionResult is read while the sessions still exist, not later when a
        /// lazy query would be enumerated. Duplicate IDs are passed on as they are, and an empty
        /// batch still creates and queues a job, with no IDs.
        /// </summary>
        protected override void ExecuteDeleteMany(IEnumerable<ExecutionSession> executionSessions)
        {
            //extract task id from each ExecutionSession and call related executionResult cleanup
            IEnumerable<Guid> executionResultTaskIds = executionSessions.Select(session => session.ExecutionResult.TaskID).ToList();
            // Cleanup is scheduled only after the delete returns; if the delete throws, no
            // maintenance job is created.
            base.ExecuteDeleteMany(executionSessions);
            var executionResultMaintenance = _executionResultMaintenanceProvider(executionResultTaskIds);
            // The job is queued at Background priority, and nothing in this method uses a result
            // from Run.
            _backgroundWorkManager.Run(executionResultMaintenance, BackgroundWorkPriority.Background);
        }
    }
}
