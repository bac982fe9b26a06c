using Repository.Domain.Model;

namespace Repository.Core
{
    /// <summary>
    /// A typed service state wrapper to avoid polluting IRepositoryState for now.
    /// </summary>
    public interface IMutableCoreServiceState
    {
        /// <summary>
        /// Settable counterpart of the read-only core service state.
        /// </summary>
        RepositoryServiceState ServiceState { get; set; }
    }
}
