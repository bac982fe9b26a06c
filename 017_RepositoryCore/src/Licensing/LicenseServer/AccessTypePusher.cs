/*
 * Pushes access types that the license service did not assign into that service, one batch per
 * type on each run, as periodic background work. Each run works elevated and first reads the
 * current Analyzer license. A stale license ends the run but keeps the schedule, while a missing
 * or LEF license also unschedules it. A negative count from either push ends the run, and the
 * schedule stays so the next interval retries. When both batches come back smaller than the batch
 * size, it triggers a full sync, starts the MQ monitor and unschedules itself.
 */
using Garvovex.Sense.Common;
using Repository.Core.BackgroundWork;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Licensing.LicenseServer
{
    public class AccessTypePusher : BackgroundWorkBase, IAccessTypePusher
    {
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly ILicenseServiceMqMessageMonitor _licenseServiceMqMessageMonitor;
        private readonly ILicenseServiceAssignmentClient _licenseServiceAssignmentClient;
        private readonly int _batchSize;

        public AccessTypePusher(ISecurityWorkScope securityWorkScope,
            INodeConfig nodeConfiguration,
            ILicenseServiceMqMessageMonitor licenseServiceMqMessageMonitor,
            ILicenseServiceAssignmentClient licenseServiceAssignmentClient)
            : base("Access type pusher", "Pushes access types assigned by the QRS to the License service")
        {
            _securityWorkScope = securityWorkScope;
            _licenseServiceMqMessageMonitor = licenseServiceMqMessageMonitor;
            _licenseServiceAssignmentClient = licenseServiceAssignmentClient;
            // Read once at construction, so a changed setting applies only to a new instance.
            _batchSize = nodeConfiguration.AppConfig.LicenseServiceSyncAccessTypePusherBatchSize;
        }

        protected internal override void PerformExecution()
        {
            _securityWorkScope.WorkElevated<ILicenseVault, IUserContext, IAccessTypePusherAction>(
                (licenseVault, userContext, accessTypePusherAction) =>
                {
                    bool isStalenessTimeReached;
                    var license = licenseVault.GetCurrentLicense(LicenseProductLevel.Analyzer, userContext,
                        out isStalenessTimeReached, false);
                    // Stale time reached: the run counts as complete but the work stays scheduled,
                    // so it tries again at the next interval.
                    if (isStalenessTimeReached)
                    {
                        IsComplete = true;
                        return;
                    }

                    if (license == null || license.IsLefLicense)
                    {
                        // No license OR a LEF license. We don't want to do anything.
                        IsComplete = true;
                        Unschedule();
                        return;
                    }

                    // Set before either push, so every push call below runs with the license sync
                    // system operation marked on the user context.
                    userContext.SystemOperations.Set(SystemOperations.LicenseServiceSync);

                    var pushedProfessionalItems = accessTypePusherAction.PushProfessionalAccessTypes(_batchSize);
                    var pushedAnalyzerItems = accessTypePusherAction.PushAnalyzerAccessTypes(_batchSize);
                    // -1 is the action's failure value; the work is not unscheduled, so the failed
                    // batch is attempted again on a later interval.
                    if (pushedProfessionalItems < 0 || pushedAnalyzerItems < 0)
                    {
                        IsComplete = true;
                        return;
                    }
                    
                    // A full batch means more rows may remain. For example, with batch size 100,
                    // counts of 100 and 40 leave IsComplete false and skip the sync, while counts
                    // of 0 and 40 finish the work.
                    IsComplete = pushedProfessionalItems < _batchSize && pushedAnalyzerItems < _batchSize;
                    if (IsComplete)
                    {
                        // If we're done pushing, tell license service to fetch from our database and listen for MQ rebalance to diff our database against its new license statuses
                        _licenseServiceAssignmentClient.TriggerFullSync();
                        _licenseServiceMqMessageMonitor.Start();
                        Unschedule();
                    }
                });
        }
    }
}
