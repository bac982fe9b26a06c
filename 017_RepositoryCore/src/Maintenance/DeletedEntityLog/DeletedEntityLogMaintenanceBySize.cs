/*
 * Background work that trims the deleted entity log when its size reaches a configured limit in
 * megabytes. Each execution reads the current size in the security work scope. If the size is at
 * or above the limit, it deletes one configured batch of rows. The work is marked complete when
 * the size cannot be read, when it is under the limit, or when the batch came back short. Nodes
 * without the Repository role mark it complete at once.
 */
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

using Repository.Core.BackgroundWork;
using Repository.Core.Database;
using Repository.Core.Security;
using Repository.Core.Util;

namespace Repository.Core.Maintenance.DeletedEntityLog;

internal class DeletedEntityLogMaintenanceBySize : BackgroundWorkBase
{
    private readonly ISecurityWorkScope _securityWorkScope;
    private readonly ISystemInformation _systemInformation;
    private readonly IQSLog _log;
    /// <summary>
    /// Limit in megabytes, compared directly with the size reported by TryGetSizeInMegaBytes.
    /// </summary>
    private readonly long _threshold;
    private readonly int _batchSize;

    public DeletedEntityLogMaintenanceBySize(ISecurityWorkScope securityWorkScope,
        INodeConfig nodeConfiguration,
        ISystemInformation systemInformation,
        IQSLogManager logManager)
        : base("Deleted Entity Log Maintenance by Size", "Removal of deleted entity log entries by total log size")
    {
        _securityWorkScope = securityWorkScope;
        _systemInformation = systemInformation;
        _log = logManager.GetLogger(Facility.System, GetType());
        _threshold = nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceBySizeCleaningThreshold;
        _batchSize = nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceBatchSize;
    }

    protected internal override void PerformExecution()
    {
        if (!_systemInformation.LocalNode.HasRole(global::Repository.Domain.Model.DefinitionEnum.Repository))
        {
            // Only master node performs this operation.
            IsComplete = true;
            return;
        }

        _securityWorkScope.WorkElevatedIfAvailable<IDeletedEntityLog>(
            deletedEntityLog =>
            {
                // When the size cannot be read, the run ends as complete after logging an error,
                // and nothing is deleted.
                if (!deletedEntityLog.TryGetSizeInMegaBytes(out var sizeInMegaBytes))
                {
                    _log.Error(Format.AsInvariant($"Failed to get the size of the DeletedEntityLog"));
                    IsComplete = true;
                    return;
                }

                // The comparison is strict. With a limit of 500, a size of 499 ends the run, while
                // a size of 500 leads to a delete.
                if (sizeInMegaBytes < _threshold)
                {
                    IsComplete = true;
                    return;
                }

                // No date is passed, so IDeletedEntityLog chooses which batch of rows is removed.
                var deletedRows = deletedEntityLog.Delete(_batchSize);

                _log.Info(Format.AsInvariant($"Removed {deletedRows} entries from 'deleted entity log' as the size of DeletedEntityLog is {sizeInMegaBytes} MB (beyond the limit of {_threshold} MB)."));

                // A short batch ends the work. A full batch leaves it incomplete, and the size is
                // checked again on the next execution.
                IsComplete = deletedRows < _batchSize;
            });
    }
}
