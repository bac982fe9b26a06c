/*
 * Service kinds with explicit values 0 to 5, starting with Repository at 0.
 */
namespace Repository.Domain.Model
{
    public enum ServiceTypeEnum
    {
        Repository      = 0,
        Proxy           = 1,
        Scheduler       = 2,
        Engine          = 3,
        AppMigration    = 4,
        Printing        = 5
    }
}
