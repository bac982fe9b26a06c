namespace Repository.Core.Database
{
    public interface IStartupLock
    {
        /// <summary>
        /// When this returns false, nodeLockedByName gives the node that holds the lock.
        /// </summary>
        bool TryTakeLock(out string nodeLockedByName);
        bool InactivateLock();
        bool ActiveLockExistsForNode();
        bool RemoveActiveLock();
        bool InactiveLockExists();

        /// <summary>
        /// Specifies if this lock has been created due to initial repository creation
        /// or if it has been removed at a stage where initial installation had not been finished.
        /// </summary>
        bool InitialCreation { get; }

        /// <summary>
        /// Tells whether an unfinished initial creation should be resumed.
        /// </summary>
        bool ResumeInitial { get; }
    }
}
