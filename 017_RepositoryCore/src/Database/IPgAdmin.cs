/*
 * Checks for and creates PostgreSQL databases by name, returning operation results.
 */
namespace Repository.Core.Database
{
    public interface IPgAdmin
    {
        PgOperationResult DatabaseExists(string dbName);
        PgOperationResult CreateDatabase(string dbName);
    }
}
