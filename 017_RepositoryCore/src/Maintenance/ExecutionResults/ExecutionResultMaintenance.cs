/*
 * Deletes old ExecutionResults for a given set of tasks, one batch per task per execution, while
 * keeping the newest configured number of results for each task. Inside an elevated work scope
 * each task first needs the shared tracker's lock; the holder then finds expired results with
 * TryGetExpiredResults and deletes them through the base class's TryDeleteMany. The lock is kept
 * across executions until the task has nothing left or fails, so the same instance resumes the
 * task on its next run while other instances skip it. IsComplete stays false as long as any locked
 * task still deleted a batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Core.Repository;

namespace Repository.Core.Maintenance.ExecutionResults
{
    public class ExecutionResultMaintenance : DeleteEntitiesBackgroundWork
    {
        private readonly IQSLog _log;
        private readonly IEnumerable<Guid> _taskIds;
        private readonly INodeConfig _nodeConfiguration;
        private readonly IExecutionResultMaintenanceTracker _executionResultMaintenanceTracker;
        private readonly ISecurityWorkScope _workScope;

        public ExecutionResultMaintenance(
            IEnumerable<Guid> taskIds,
            INodeConfig nodeConfiguration,
            IExecutionResultMaintenanceTracker executionResultMaintenanceTracker,
            IQSLogManager logManager,
            ISecurityWorkScope workScope)
            : base("Execution Result Maintenance", "Removal of old execution results", logManager)
        {
            _taskIds = taskIds;
            _nodeConfiguration = nodeConfiguration;
            _executionResultMaintenanceTracker = executionResultMaintenanceTracker;
            _log = logManager.GetLogger(Facility.QSR, GetType());
            _workScope = workScope;
        }

        protected internal override void PerformExecution()
        {
            _workScope.WorkElevated<IExecutionResultRepository, ITransactionRepository>((executionResultRepository, transactionRepository) =>
            {
                // Starts true so an empty task list, or one where every task is skipped or
                // finished, completes the work.
                var allTasksDone = true;
                foreach (var taskId in _taskIds)
                {
                    // A task locked by another instance is skipped, and counts as done for this
                    // instance.
                    var taskDone = false;
                    // The tracker also grants the lock again to the instance that already holds
                    // it, which is how this instance continues a task it started in an earlier
                    // run.
                    if (_executionResultMaintenanceTracker.TryTakeLock(this, taskId))
                    {
                        try
                        {
                            if (TryGetExpiredResults(transactionRepository, taskId, out var resultsToDelete))
                            {
                                // With a batch deleted, taskDone stays false, so the lock is kept
                                // and the work runs again for the next batch; rows that failed to
                                // delete do not end the task.
                                TryDeleteMany(executionResultRepository, resultsToDelete, out var failedToDelete);
                                // Count example: 100 results found and 3 failed to delete gives
                                // "Removed 97".
                                _log.Debug($"Removed {resultsToDelete.Count - failedToDelete.Count} ExecutionResults for Task {taskId}".AsInvariant());
                            }
                            else
                            {
                                // Nothing more to delete ends the work for this task; the lock is
                                // then released in finally.
                                taskDone = true;
                            }
                        }
                        catch (Exception exception)
                        {
                            _log.Warn($"Exception encountered when deleting ExecutionResults for Task: {taskId}".AsInvariant(), exception);
                            // We don't want to continue trying if there is an error
                            taskDone = true;
                        }
                        finally
                        {
                            // We should only release the lock when we are done with the work, which may have span multiple executions of the background work
                            if (taskDone)
                            {
                                _executionResultMaintenanceTracker.ReleaseLock(taskId);
                            }
                            else
                            {
                                allTasksDone = false;
                            }
                        }
                    }
                    else
                    {
                        _log.Debug($"Skipped ExecutionResultMaintenance for Task: {taskId} as there already is one ongoing".AsInvariant());
                        IsComplete = true;
                    }
                }

                IsComplete = allTasksDone;
            });
        }

        /// <summary>
        /// Returns true with a non-empty list, or false with an empty list when nothing is left; on
        /// a query exception it logs a warning and returns false with null, which the caller treats
        /// like nothing left and so releases the lock.
        /// </summary>
        private bool TryGetExpiredResults(ITransactionRepository transactionRepository, Guid taskId, out List<ExecutionResult> resultsToDelete)
        {
            try
            {
                var minNumberOfExecutionResultsToKeepPerTask = _nodeConfiguration.AppConfig.MinNumberOfExecutionResultsToKeepPerTask.Value;
                var batchSize = _nodeConfiguration.AppConfig.ExecutionResultMaintenanceBatchSize.Value;

                // Results referenced by reload, external program or user sync operationals are
                // filtered out before ordering, so they neither count toward the kept minimum nor
                // get deleted. Example with 10 kept and a batch of 100: a task with 150 results
                // loses the 100 after the newest 10, then the next 40, then the next query skips
                // all 10 remaining and finds none.
                resultsToDelete =
                    transactionRepository
                        .Find<ExecutionResult>(x =>
                            x.TaskID == taskId &&
                            !x.ReloadTaskOperationals.Any() &&
                            !x.ExternalProgramTaskOperationals.Any() &&
                            !x.UserSyncTaskOperationals.Any())
                        .OrderByDescending(x => x.ModifiedDate)
                        .Skip(minNumberOfExecutionResultsToKeepPerTask)
                        .Take(batchSize)
                        .ToList();
                return resultsToDelete.Any();
            }
            catch (Exception exception)
            {
                _log.Warn($"Exception encountered when finding ExecutionResults to delete for Task: {taskId}".AsInvariant(), exception);
            }

            resultsToDelete = null;
            return false;
        }
    }
}
