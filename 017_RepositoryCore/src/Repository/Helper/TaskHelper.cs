/*
 * Wraps the repository writes that concern task runs: creating an execution-result record for a
 * task and app, moving a task's next execution time on its operational record, and deleting the
 * execution results of one or more tasks. Each operation runs inside a scope opened from the
 * privileges service with using, so the scope is closed even when the call throws. Creation and
 * updates elevate privileges, while deletion disables security. Repositories are fetched from the
 * factory facade on each call rather than kept in fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;

using Repository.Core.Logging;
using Repository.Core.Security;
using Repository.Core.StaticContent;
using Repository.Core.StaticContent.Common;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Repository.Helper
{
    internal class TaskHelper : ITaskHelper
    {
        private readonly IPrivileges _privileges;
        private readonly IRepositoryFactoryFacade _repositoryFactory;

        public TaskHelper(IPrivileges privileges, IRepositoryFactoryFacade repositoryFactory)
        {
            _privileges = privileges;
            _repositoryFactory = repositoryFactory;
        }

        /// <summary>
        /// Builds a new ExecutionResult, gives it a fresh identity through Identify and links it to
        /// the given task and app, then returns whatever the repository's Add hands back, so
        /// callers get the stored instance.
        /// </summary>
        public ExecutionResult CreateExecutionResult(Guid taskId, Guid appId)
        {
            ExecutionResult executionResultCreated = null;
            using (_privileges.ElevatePrivileges())
            {
                var executionResult = new ExecutionResult();
                executionResult.Identify();
                executionResult.TaskID = taskId;
                executionResult.AppID = appId;

                executionResultCreated = _repositoryFactory.GetModelRepository<ExecutionResult>()
                                                           .Add(executionResult);
            }
            return executionResultCreated;
        }

        /// <summary>
        /// Sets NextExecution on the task's operational record and saves only that record. The task
        /// object must be of the concrete class that matches its TaskType, since each case casts to
        /// it.
        /// </summary>
        public void UpdateNextExecution(ITask task, DateTime updatedNextExecution)
        {
            using (_privileges.ElevatePrivileges())
            {
                switch (task.TaskType)
                {
                    case TaskTypeEnum.Reload:
                        // A task without an operational record is left untouched, and the method
                        // returns silently, leaving the elevated scope through the using.
                        if (((ReloadTask)task).Operational == null)
                            return;

                        ((ReloadTask)task).Operational.NextExecution = updatedNextExecution;
                        _repositoryFactory.GetModelRepository<ReloadTaskOperational>()
                                          .Update(((ReloadTask)task).Operational);
                        break;

                    case TaskTypeEnum.ExternalProgram:
                        if (((ExternalProgramTask)task).Operational == null)
                            return;

                        ((ExternalProgramTask)task).Operational.NextExecution = updatedNextExecution;
                        _repositoryFactory.GetModelRepository<ExternalProgramTaskOperational>()
                                          .Update(((ExternalProgramTask)task).Operational);
                        break;

                    case TaskTypeEnum.UserSync:
                        if (((UserSyncTask)task).Operational == null)
                            return;

                        ((UserSyncTask)task).Operational.NextExecution = updatedNextExecution;
                        _repositoryFactory.GetModelRepository<UserSyncTaskOperational>()
                                          .Update(((UserSyncTask)task).Operational);
                        break;

                    // Any other TaskType is refused with an internal-server-error exception whose
                    // localized message carries the type.
                    default:
                        throw BackendException.InternalServerError(
                            new LocalizedResource(() => QRS.repository_core_repository_helper_taskhelper_tasktype_not_supported,
                                                  task.TaskType));
                }
            }
        }

        public void DeleteExecutionResultByTask(Guid taskId)
        {
            // Single-id overload: it forwards a one-element array so both paths share the same
            // query and delete.
            DeleteExecutionResultByTask(new[] { taskId });
        }

        public void DeleteExecutionResultByTask(IEnumerable<Guid> taskIds)
        {
            using (_privileges.DisableSecurity())
            {
                var executionResultRepository = _repositoryFactory.GetModelRepository<ExecutionResult>();

                // Fetches every result whose TaskID is in the given set, so ids {A, B} match the
                // results of both tasks and an empty set matches nothing. All matches are then
                // removed in one DeleteMany call.
                var executionResults = executionResultRepository
                    .GetAll(result => taskIds.Contains(result.TaskID));
                executionResultRepository.DeleteMany(executionResults);
            }
        }
    }
}
