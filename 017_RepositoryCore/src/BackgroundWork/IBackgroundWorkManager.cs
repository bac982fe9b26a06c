/*
 * Registers background work, either from a definition or from a work, schedule and priority. Also
 * runs work at a priority, reports status and stops.
 */
namespace Repository.Core.BackgroundWork
{
    public interface IBackgroundWorkManager
    {
        void Register(BackgroundWorkDefinition backgroundWorkDefinition);

        void Register(IBackgroundWork backgroundWork, BackgroundWorkSchedule schedule, BackgroundWorkPriority priority);

        void Run(IBackgroundWork work, BackgroundWorkPriority priority);

        BackgroundWorkInformation GetBackgroundWorkInformation();

        void Stop();
    }
}
