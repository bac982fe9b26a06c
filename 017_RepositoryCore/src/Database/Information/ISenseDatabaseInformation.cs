namespace Repository.Core.Database.Information
{
    /// <summary>
    /// One of the service's databases (repository, admin, message queue): what the startup wait,
    /// the initializer and the database channels need to reach it.
    /// </summary>
    public interface ISenseDatabaseInformation : IDatabaseInformation
    {
    }
}
