namespace Repository.Users
{
    /// <summary>
    /// Deletes user directories and their users; the user sync engine runs it for delete jobs.
    /// </summary>
    public interface IUserDeleteWorker : IUserSyncEngineWorker
    {
    }
}
