namespace Repository.Core.Database
{
    /// <summary>
    /// Information about the repository's database configuration
    /// </summary>
    public interface IDatabaseInformation
    {
        /// <summary>
        /// Get the database type (e.g Sql Server, PostgreSQL)
        /// </summary>
        DatabaseType DatabaseType { get; }

        /// <summary>
        /// Database name (using service settings or environment variables)
        /// </summary>
        string DatabaseName { get; }

        /// <summary>
        /// Database provider (e.g EntityFramework PostgreSQL, EntityFramework SQLServer, EntityFramework MySQL)
        /// </summary>
        string DatabaseProvider { get; }
    }
}
