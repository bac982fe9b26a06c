namespace Repository.Core.Database.Information
{
    /// <summary>
    /// Sets up the schema of a database that already exists.
    /// </summary>
    public interface IDatabaseSchemaHandler
    {
        /// <summary>
        /// Initializes the database schema according to the target database engine.
        /// The database must be created before calling this method.
        /// </summary>
        void InitializeSchema();
    }
}
