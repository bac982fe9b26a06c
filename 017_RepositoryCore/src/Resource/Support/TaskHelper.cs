/*
 * Creates execution results and sets a task's next execution time, writing through repositories
 * obtained from the factory. The create and the next-execution update both run inside
 * ElevatePrivileges, so they do not depend on the caller's rights. For the next-execution update,
 * the task's TaskType picks the concrete task class and the matching operational repository.
 */
using System;
using System.Globalization;
using Garvovex.Sense.Common;
using Repository.Core.Resource.Lookup;
using Repository.Core.Security;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Repository.Specification;
using Repository.Core.Resource.Common;
using Repository.Core.Resource.Task;
using Repository.Core.Security.UserManagement;
using Repository.Core.Synchronization;
using Repository.Core.Synchronization.Specification;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Repository;
using Repository.Localization;

namespace Repository.Core.Resource.Support
{
    internal partial class TaskHelper : ITaskHelper
    {
        private readonly IPrivileges _privileges;
        private readonly IRepositoryFactoryFacade _repositoryFactory;

        public TaskHelper(IPrivileges privileges, IRepositoryFactoryFacade repositoryFactory)
        {
            _privileges = privileges;
            _repositoryFactory = repositoryFactory;
        }
        public ExecutionResult CreatExecutionResult(Guid taskId, Guid appId)
        {
            using (_privileges.ElevatePrivileges())
            {
                var executionResult = new ExecutionResult();
                executionResult.Identify();
                executionResult.TaskID = taskId;
                executionResult.AppID = appId;
                // Returns what the repository's Add returns, not the locally built object; the new
                // record is given an id plus the task and app ids.
                return _repositoryFactory.GetModelRepository<ExecutionResult>().Add(executionResult, false, 4294967295L);
            }
        }

        public void UpdateNextExecution(ITask task, DateTime updatedNextExecution)
        {
            using (_privileges.ElevatePrivileges())
            {
                // TaskType must agree with the runtime class. A task reporting Reload that is not
                // a ReloadTask fails the cast with InvalidCastException.
                switch (task.TaskType)
                {
                    case TaskTypeEnum.Reload:
                        // A task without operational data returns early with nothing saved, rather
                        // than creating the record.
                        if (((ReloadTask)task).Operational == null) { return; }
                        ((ReloadTask)task).Operational.NextExecution = updatedNextExecution;
                        // Only the operational record is written; the task entity itself is not
                        // updated.
                        _repositoryFactory.GetModelRepository<ReloadTaskOperational>().Update(((ReloadTask)task).Operational, false, 4294967295L);
                        break;
                    case TaskTypeEnum.ExternalProgram:
                        if (((ExternalProgramTask)task).Operational == null) { return; }
                        ((ExternalProgramTask)task).Operational.NextExecution = updatedNextExecution;
                        _repositoryFactory.GetModelRepository<ExternalProgramTaskOperational>().Update(((ExternalProgramTask)task).Operational, false, 4294967295L);
                        break;
                    case TaskTypeEnum.UserSync:
                        if (((UserSyncTask)task).Operational == null) { return; }
                        ((UserSyncTask)task).Operational.NextExecution = updatedNextExecution;
                        _repositoryFactory.GetModelRepository<UserSyncTaskOperational>().Update(((UserSyncTask)task).Operational, false, 4294967295L);
                        break;
                    default:
                        // Task types other than Reload, ExternalProgram and UserSync throw
                        // ArgumentOutOfRangeException, with the localized message formatted with
                        // the type.
                        throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture, QRS.repository_core_repository_helper_taskhelper_tasktype_not_supported, task.TaskType));
                }
            }
        }

        public void DeleteExecutionResultByTask(Guid taskId)
        {
            // Wraps the single id in a one-element array and delegates to the overload that takes
            // several ids.
            DeleteExecutionResultByTask(new[] { taskId });
        }
    }
}
