/*
 * Schedules the migration hash fetcher as prioritized work that first runs with no delay and then
 * every 20 seconds until it unschedules itself.
 */
using System;
using Garvovex.Sense.Common.Ioc;
using Repository.Core.BackgroundWork;

namespace Repository.Core.Status
{
    public class MigrationHashFetcherDefinition : BackgroundWorkDefinition
    {
        public MigrationHashFetcherDefinition(MigrationHashFetcher work)
        {
            Priority = BackgroundWorkPriority.Prioritized;
            Schedule = BackgroundWorkSchedule.Periodic(TimeSpan.Zero, new TimeSpan(0, 0, 20));
            Work = work;
        }
    }
}
