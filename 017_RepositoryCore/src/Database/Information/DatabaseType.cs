/*
 * Database engine kinds; Undefined comes first, so it is the default zero value.
 */
namespace Repository.Core.Database.Information
{
    public enum DatabaseType
    {
        Undefined,

        PostgreSql,

        SqlServer
    }
}
