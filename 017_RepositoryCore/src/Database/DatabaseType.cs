/*
 * Database kinds the repository recognises; Undefined is the zero default.
 */
namespace Repository.Core.Database
{
    public enum DatabaseType
    {
        Undefined = 0,
        PostgreSql = 1,
        SqlServer = 2
    }
}
