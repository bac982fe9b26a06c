/*
 * Database restore step that restores the hostname.
 */
namespace Repository.Core.Database
{
    public interface IDatabaseRestore
    {
        void RestoreHostname();
    }
}
