
/*
 * Declares a configuration cache type that has no members.
 */
namespace Repository.Core.Migrations
{
    public interface IConfigurationCache
    {
    }
}
