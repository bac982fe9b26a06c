/*
 * Two priority levels for background work, Background and Prioritized.
 */
namespace Repository.Core.BackgroundWork
{
    public enum BackgroundWorkPriority
    {
        Background,
        Prioritized,
    }
}
