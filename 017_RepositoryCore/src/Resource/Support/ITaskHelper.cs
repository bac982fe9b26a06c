using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource.Support
{
    /// <summary>
    /// Provides an interface for the TaskHelper class.
    /// </summary>
    public interface ITaskHelper
    {
        /// <summary>
        /// Creates an Execution Result object
        /// </summary>
        /// <param name="taskId">Task id.</param>
        /// <param name="appId">App id.</param>
        /// <returns>ExecutionResult.</returns>
        ExecutionResult CreatExecutionResult(Guid taskId, Guid appId);

        /// <summary>
        /// Updates the NextExecution for the task
        /// </summary>
        /// <param name="task">The task to update</param>
        /// <param name="updatedNextExecution">The new value for the next execution field</param>
        void UpdateNextExecution(ITask task, DateTime updatedNextExecution);

        /// <summary>
        /// Deletes <paramref name="taskId"/> from the Repository 
        /// </summary>
        /// <param name="taskId">The id of the task to remove</param>
        void DeleteExecutionResultByTask(Guid taskId);

        /// <summary>
        /// Batch overload of the single-id method above, for callers holding several task ids. Like
        /// that method, it takes task ids, not execution result ids.
        /// </summary>
        void DeleteExecutionResultByTask(IEnumerable<Guid> taskId);
    }
}
