namespace Repository.Core.Database.Information
{
    /// <summary>
    /// Describes one database that is bootstrapped at startup.
    /// </summary>
    public interface IDatabaseInformation
    {
        /// <summary>
        /// Gets the name of the connection string element in the application configuration file.
        /// </summary>
        string ConnectionStringName { get; }

        /// <summary>
        /// Gets the default name of the targeted database.
        /// </summary>
        string DefaultDatabaseName { get; }

        /// <summary>
        /// Gets the actual name of the targeted database.
        /// </summary>
        string DatabaseName { get; }

        /// <summary>
        /// Gets the database provider defining if this database is e.g. SQL Server or PostgreSQL.
        /// </summary>
        string DatabaseProvider { get; }

        /// <summary>
        /// Gets the connection string to the targeted database.
        /// </summary>
        string ConnectionString { get; }

        /// <summary>
        /// Gets the database type used to drive database bootstrapping.
        /// </summary>
        DatabaseType DatabaseType { get; }

        /// <summary>
        /// Gets the object responsible for initializing the schema of the targeted database.
        /// </summary>
        IDatabaseSchemaHandler SchemaHandler { get; }
    }
}
