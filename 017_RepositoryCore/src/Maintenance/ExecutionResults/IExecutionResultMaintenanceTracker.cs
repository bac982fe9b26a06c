/*
 * Declares a lock taken for an ExecutionResultMaintenance under a task id and released by that
 * same id.
 */
using System;

namespace Repository.Core.Maintenance.ExecutionResults
{
    public interface IExecutionResultMaintenanceTracker
    {
        bool TryTakeLock(ExecutionResultMaintenance executionResultMaintenance, Guid taskId);

        void ReleaseLock(Guid taskId);
    }
}
