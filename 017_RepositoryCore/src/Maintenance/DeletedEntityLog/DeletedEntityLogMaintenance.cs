/*
 * Periodically purges old entries from the deleted entity log, working in bounded batches and only
 * on the central node. Each execution takes a cutoff of the current UTC time minus the configured
 * cleaning threshold. Then, inside an elevated security scope when one is available, it deletes at
 * most the configured batch size of entries created before that cutoff. The work reports itself
 * complete only once a batch comes back short, so a full batch leaves it incomplete for a further
 * execution.
 */
using System;
using System.Runtime.CompilerServices;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Database;
using Repository.Core.Licensing;
using Repository.Core.Licensing.Extensions;
using Repository.Core.Security;
using Repository.Core.Util;
using Repository.Domain.Model;

namespace Repository.Core.Maintenance.DeletedEntityLog
{
    internal class DeletedEntityLogMaintenance : BackgroundWorkBase
    {
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly ISystemInformation _systemInformation;
        private readonly IQSLog _log;
        private readonly TimeSpan _threshold;
        private readonly int _batchSize;

        public DeletedEntityLogMaintenance(
            ISecurityWorkScope securityWorkScope,
            INodeConfig nodeConfiguration,
            ISystemInformation systemInformation,
            IQSLogManager logManager
        )
            : base(
                "Deleted Entity Log Maintenance",
                "Removal of deleted entity log entries")
        {
            _securityWorkScope = securityWorkScope;
            _systemInformation = systemInformation;
            _log = logManager.GetLogger(Facility.Common, GetType());
            _threshold = nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceCleaningThreshold;
            _batchSize = nodeConfiguration.AppConfig.DeletedEntityLogMaintenanceBatchSize;
        }

        protected internal override void PerformExecution()
        {
            // Only a node with the central role cleans the log; any other node reports completion
            // at once without touching it.
            if (!_systemInformation.LocalNode.HasRole(ServerNodeRole.Central))
            {
                IsComplete = true;
                return;
            }

            var endDate = CalculateDeleteEndDate();

            _securityWorkScope.WorkElevatedIfAvailable<IDeletedEntityLog>(deletedEntityLog =>
            {
                var deleted = deletedEntityLog.Delete(endDate, _batchSize);
                if (deleted > 0)
                {
                    // Nothing is logged when the batch removed no entries.
                    _log.Info(FormattableStringFactory.Create("Removed {0} entries from 'deleted entity log' created before {1:yyyy-MM-ddTHH:mm:ss.ff}", deleted, endDate).AsInvariant());
                }

                // A full batch means more old entries may remain: with a batch size of 500,
                // deleting 500 leaves the work incomplete, while deleting 120 marks it complete.
                IsComplete = deleted < _batchSize;
            });
        }

        private DateTime CalculateDeleteEndDate() => DateTime.UtcNow.Subtract(_threshold);
    }
}
