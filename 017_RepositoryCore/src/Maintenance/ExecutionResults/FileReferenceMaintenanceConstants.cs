/*
 * Holds a const timer interval; consts compile into each caller, so changing it means rebuilding
 * them.
 */
namespace Repository.Core.Maintenance.ExecutionResults
{
    public static class FileReferenceMaintenanceConstants
    {
        public const double TIMER_INTERVAL = 600000d;
    }
}
