/*
 * Declares a single parameterless Restore operation.
 */
namespace Repository.Core.Database
{
    public interface IInnerDatabaseRestore
    {
        void Restore();
    }
}
