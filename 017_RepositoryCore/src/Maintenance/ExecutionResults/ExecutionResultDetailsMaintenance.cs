/*
 * Removes ExecutionResultDetail rows that no ExecutionResult references any more and that have not
 * been modified within the configured period, one batch per execution. Each run queries up to the
 * batch size of such rows in a work scope with security disabled, deletes them through the base
 * class's TryDeleteMany, and sets IsComplete to say whether another run is needed. The work stops
 * when no orphans are found, when every row of a full batch failed to delete, or when fewer rows
 * than a full batch were found.
 */
using System;
using System.Linq;
using Garvovex.Sense.Logging;
using Repository.Core.BackgroundWork;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Maintenance.ExecutionResults
{
    public class ExecutionResultDetailsMaintenance : DeleteEntitiesBackgroundWork
    {
        private readonly ISecurityWorkScope _workScope;
        private readonly INodeConfig _nodeConfiguration;
        private readonly int _batchSize;
        private readonly IQSLog _log;

        public ExecutionResultDetailsMaintenance(ISecurityWorkScope workScope, INodeConfig nodeConfiguration, IQSLogManager logManager)
            : base("Execution Result Details Maintenance", "Removal of orphaned execution result details", logManager)
        {
            _workScope = workScope;
            _nodeConfiguration = nodeConfiguration;
            // The batch size is read once here, so a later configuration change does not reach an
            // existing instance.
            _batchSize = _nodeConfiguration.AppConfig.ExecutionResultMaintenanceBatchSize.Value;
            _log = logManager.GetLogger(Facility.QSR, GetType());
        }

        protected internal override void PerformExecution()
        {
            _workScope.WorkDisabled<IModelRepository<ExecutionResultDetail>>(executionResultDetailRepository =>
            {
                // Cutoff example: with a configured period of 30 days, only rows last modified 30
                // days or more before now are considered.
                var notModifiedSince = DateTime.UtcNow.Subtract(_nodeConfiguration.AppConfig.ExecutionResultMaintenanceIncludeEntitiesNotModifiedIn.Value);
                var orphanedDetails = executionResultDetailRepository
                    .GetAll(details => details.ModifiedDate <= notModifiedSince)
                    .Where(details => !details.ExecutionResults.Any())
                    .Take(_batchSize)
                    .ToList();

                if (!orphanedDetails.Any())
                {
                    IsComplete = true;
                    return;
                }

                TryDeleteMany(executionResultDetailRepository, orphanedDetails, out var failedToDelete);

                // Only a full batch in which every deletion failed stops the work with an error; a
                // full batch with some successful deletions keeps the work going.
                if (failedToDelete.Count == _batchSize)
                {
                    _log.Error("Failed to delete a complete batch of orphan ExecutionResultDetails, the maintenance was interrupted.");
                    IsComplete = true;
                }
                else
                {
                    // This logic assumes that the GetAll() used with the where clause and take will not throw an exception when no more exists
                    //  so if less than BatchSize entities where found, we can assume there is no more to be found
                    IsComplete = orphanedDetails.Count() < _batchSize;
                }
            });
        }

    }
}
