/*
 * Registers AccessTypePusher as background-priority work on a periodic schedule, with zero as the
 * first schedule argument and the configured retry interval as the second; the work runs until it
 * unschedules itself.
 */
using System;
using Garvovex.Sense.Common;
using Repository.Core.BackgroundWork;

namespace Repository.Core.Licensing.LicenseServer
{
    public class AccessTypePusherDefinition : BackgroundWorkDefinition
    {
        public AccessTypePusherDefinition(AccessTypePusher work, INodeConfig nodeConfiguration)
        {
            Priority = BackgroundWorkPriority.Background;
            Schedule = BackgroundWorkSchedule.Periodic(
                TimeSpan.Zero,
                nodeConfiguration.AppConfig.LicenseServiceSyncAccessTypePusherRetryInterval);
            Work = work;
        }
    }
}
