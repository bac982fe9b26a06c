using Repository.Domain.Model;

namespace Repository.Core
{
    /// <summary>
    /// A typed service state wrapper to avoid polluting IRepositoryState for now.
    /// </summary>
    public interface ICoreServiceState
    {
        /// <summary>
        /// Read-only view; components that are allowed to change the state use the mutable
        /// interface.
        /// </summary>
        RepositoryServiceState ServiceState { get; }
    }
}
