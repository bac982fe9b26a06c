/*
 * Deletes selections whose ModifiedDate is older than a configured number of minutes, calling
 * ISelectionRepository under an elevated security scope.
 */
using System;
using Garvovex.Sense.Logging;
using Repository.Core.Security;
using Repository.Domain.Repository;

namespace Repository.Core.Agent.Actions
{
    public class InMemoryCleaningAction : ITriggerAgentCleaningAction, ITriggerAgentActionProvider
    {
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly double _inMemoryCleaningThreshold;
        /// <summary>
        /// Static and reassigned by each constructor, so instances share the most recent logger.
        /// </summary>
        private static IQSLog _log;

        public InMemoryCleaningAction(IQSLogManager logManager, ISecurityWorkScope securityWorkScope, double inMemoryCleaningThreshold)
        {
            _log = logManager.GetLogger(Facility.RepTriggerAgent, GetType());
            _securityWorkScope = securityWorkScope;
            _inMemoryCleaningThreshold = inMemoryCleaningThreshold;
        }

        public void Execute()
        {
            _log.Info("Executing in memory cleaning action");

            // A threshold of 60 removes selections not modified within the last hour.
            var inMemoryKeepMinutes = TimeSpan.FromMinutes(_inMemoryCleaningThreshold);

            _securityWorkScope.WorkElevatedIfAvailable<ISelectionRepository>(selectionRepository =>
            {
                // Computed inside the callback, so the cutoff reflects when the work actually
                // runs.
                var threshold = DateTime.UtcNow.Subtract(inMemoryKeepMinutes);
                selectionRepository.Delete(selection => selection.ModifiedDate < threshold);
            });

            _log.Info("In memory Cleaning action finished");
        }
    }
}
