/*
 * Deletes selection entities not modified within a threshold time on every execution, in an
 * elevated scope when one is available. The threshold is chosen on the first execution and then
 * cached for the life of the instance, with TimeSpan.MinValue marking it as not yet chosen.
 */
using System;
using Repository.Core.BackgroundWork;
using Repository.Core.Security;
using Repository.Core.Settings;
using Repository.Domain.Repository;

// ReSharper disable once CheckNamespace
namespace Repository.Core.Maintenance.Selection
{
    public class SelectionMaintenance : BackgroundWorkBase
    {
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly INodeConfig _nodeConfiguration;
        private readonly ISettingsProvider _settingsProvider;

        private TimeSpan _threshold;

        public SelectionMaintenance(ISecurityWorkScope securityWorkScope, INodeConfig nodeConfiguration, ISettingsProvider settingsProvider)
            : base("Selection Maintenance", "In-memory maintenance of selection entities")
        {
            _securityWorkScope = securityWorkScope;
            _nodeConfiguration = nodeConfiguration;
            _settingsProvider = settingsProvider;
            _threshold = TimeSpan.MinValue;
        }

        /// <summary>
        /// The settings value in minutes wins unless it is exactly 120, in which case the node
        /// configuration's threshold is used: 30 gives 30 minutes, while 120 with a configured 4
        /// hours gives 240 minutes.
        /// </summary>
        private TimeSpan SelectThreshold()
        {
            return TimeSpan.FromMinutes(
                _settingsProvider.Service.Settings.CleaningAgent.InMemoryCleaningThreshold != 120
                    ? _settingsProvider.Service.Settings.CleaningAgent.InMemoryCleaningThreshold
                    : _nodeConfiguration.AppConfig.SelectionMaintenanceCleaningThreshold.Value.TotalMinutes
            );
        }

        protected internal override void PerformExecution()
        {
            // Resolved on the first run only, so later changes to either setting do not reach this
            // instance.
            if (_threshold == TimeSpan.MinValue)
            {
                _threshold = SelectThreshold();
            }

            _securityWorkScope.WorkElevatedIfAvailable<ISelectionRepository>(selectionRepository =>
            {
                var threshold = DateTime.UtcNow.Subtract(_threshold);

                selectionRepository.Delete(selection => selection.ModifiedDate < threshold);

                // The work is a single delete per execution, so it always completes; the periodic
                // schedule runs it again.
                IsComplete = true;
            });
        }
    }
}
