namespace Repository.Core.Synchronization
{
   /// <summary>
   /// Provides an interface for Log Synchronizer.
   /// </summary>
    public interface ILogSynchronizer
    {
        /// <summary>
        /// Indicates whether the log synchronizer is enabled or not.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Enables the log synchronizer.
        /// </summary>
        void Enable();

        /// <summary>
        /// Disables the log synchronizer.
        /// </summary>
        void Disable();
    }
}
