/*
 * Load outcomes; pending is 0, then success, warnings and failed.
 */
namespace Repository.Domain.Model
{
    public enum OdagRequestLoadStatusEnum
    {
        pending,
        success,
        warnings,
        failed
    }
}
