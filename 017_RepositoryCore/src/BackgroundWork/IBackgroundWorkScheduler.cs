/*
 * Schedules background work at a given priority, reports information and stops.
 */
namespace Repository.Core.BackgroundWork
{
    public interface IBackgroundWorkScheduler
    {
        void Schedule(IBackgroundWork work, BackgroundWorkPriority priority);

        BackgroundWorkInformation GetBackgroundWorkInformation();

        void Stop();
    }
}
