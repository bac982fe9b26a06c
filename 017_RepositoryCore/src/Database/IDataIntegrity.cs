/*
 * Database integrity tasks: cleaning soft-deleted records and handling uniqueness and foreign keys
 * within a database context. It also tracks post-migration work through needed, finish and fail
 * calls.
 */
using Repository.Core.Repository.Database.Common;

namespace Repository.Core.Database
{
    public interface IDataIntegrity
    {
        void CleanSoftDeletedRecords();

        void HandleUniqueness(IDatabaseContext context);

        void HandleForeignKeys(IDatabaseContext context);

        bool PostMigrationNeeded();

        void PostMigrationFinish();

        void PostMigrationFail(System.Exception ex);
    }
}
