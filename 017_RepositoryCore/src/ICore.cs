using System;
using System.Threading;

namespace Repository.Core
{
    /// <summary>
    /// Entry point of the repository service.
    /// </summary>
    public interface ICore
    {
        /// <summary>
        /// Event that will be fired when Reposotory Setup is completed all instances has been setuped.
        /// </summary>
        event EventHandler SetupCompleted;

        /// <summary>
        /// Runs the service until shutdownEvent is signalled.
        /// </summary>
        void Inner(ManualResetEvent shutdownEvent);

        /// <summary>
        /// Reloads the cached entities from the database.
        /// </summary>
        void ReloadEntityCache();
    }
}
