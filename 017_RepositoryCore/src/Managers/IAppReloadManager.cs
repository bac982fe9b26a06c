using Repository.Domain.Model;

namespace Repository.Core.Managers
{
    /// <summary>
    /// Handles app reloading from connectors.
    /// </summary>
    public interface IAppReloadManager
    {
        /// <summary>
        /// Reloads the app asynchronously.
        /// </summary>
        void ReloadAppAsync(App app);
    }
}
