/*
 * Keeps a map from task id to the ExecutionResultMaintenance instance that currently owns it,
 * guarded by one monitor so each check-and-add is atomic. TryTakeLock grants a free task to the
 * caller and also succeeds again for the same owner, compared by reference; ReleaseLock frees the
 * task.
 */
using System;
using System.Collections.Generic;

namespace Repository.Core.Maintenance.ExecutionResults
{
    public class ExecutionResultMaintenanceTracker : IExecutionResultMaintenanceTracker
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Guid, ExecutionResultMaintenance> _dictionary = new Dictionary<Guid, ExecutionResultMaintenance>();

        public bool TryTakeLock(ExecutionResultMaintenance executionResultMaintenance, Guid taskId)
        {
            lock (_lock)
            {
                if (_dictionary.TryGetValue(taskId, out var existing))
                {
                    return ReferenceEquals(existing, executionResultMaintenance);
                }

                _dictionary.Add(taskId, executionResultMaintenance);

                return true;
            }
        }

        public void ReleaseLock(Guid taskId)
        {
            lock (_lock)
            {
                _dictionary.Remove(taskId);
            }
        }
    }
}
