/*
 * Background work that deletes deleted-entity-log rows created before a cutoff, which is the
 * current UTC time minus a configured threshold. Each execution removes at most one configured
 * batch inside the security work scope. Nodes without the Repository role mark the work complete
 * without touching the log.
 */
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;

using Repository.Core.BackgroundWork;
using Repository.Core.Database;
using Repository.Core.Security;
using Repository.Core.Util;
using System;

namespace Repository.Core.Maintenance.DeletedEntityLog;

internal class DeletedEntityLogMaintenanceByDate : BackgroundWorkBase
{
    private readonly ISecurityWorkScope _securityWorkScope;
    private readonly ISystemInformation _systemInformation;
    private readonly IQSLog _log;
    private readonly TimeSpan _threshold;
    private readonly int _batchSize;

    public DeletedEntityLogMaintenanceByDate(ISecurityWorkScope securityWorkScope,
        INodeConfig nodeConfiguration,
        ISystemInformation systemInformation,
        IQSLogManager logManager)
        : base("Deleted Entity Log Maintenance by Time", "Removal of deleted entity log entries by date")
    {
        _securityWorkScope = securityWorkScope;
        _systemInformation = systemInformation;
        _log = logManager.GetLogger(Facility.System, GetType());
        _threshold = nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceByDateCleaningThreshold;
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

        // With a threshold of 30 days, the cutoff is 30 days before the current UTC time, and only
        // rows created before it are eligible.
        var endDate = CalculateDeleteEndDate();

        _securityWorkScope.WorkElevatedIfAvailable<IDeletedEntityLog>(
            deletedEntityLog =>
            {
                var deletedRows = deletedEntityLog.Delete(endDate, _batchSize);

                _log.Info(Format.AsInvariant($"Removed {deletedRows} entries from 'deleted entity log' created before {endDate:yyyy-MM-ddTHH:mm:ss.ff}"));

                // A full batch may mean more rows remain, so the work stays incomplete. With a
                // batch size of 1000, deleting 1000 rows leaves IsComplete false, while deleting
                // 400 sets it true.
                IsComplete = deletedRows < _batchSize;
            });
    }

    private DateTime CalculateDeleteEndDate()
    {
        // Uses UtcNow, so the cutoff, and the timestamp logged with it, are in UTC.
        return DateTime.UtcNow.Subtract(_threshold);
    }
}
