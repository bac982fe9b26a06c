/*
 * Creates an execution result for a task and app, sets a task's next execution time, and deletes
 * results for one or many task IDs.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Helper
{
    public interface ITaskHelper
    {
        ExecutionResult CreateExecutionResult(Guid taskId, Guid appId);

        void UpdateNextExecution(ITask task, DateTime updatedNextExecution);

        void DeleteExecutionResultByTask(Guid taskId);

        void DeleteExecutionResultByTask(IEnumerable<Guid> taskId);
    }
}
