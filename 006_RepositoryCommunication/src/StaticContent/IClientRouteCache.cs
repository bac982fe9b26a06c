using Garvovex.Sense.IO;
using Repository.Communication.StaticContent;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// Represents a cache for mappings between client routes and index.html files.
    /// </summary>
    public interface IClientRouteCache
    {
        /// <summary>
        /// Get index file from cache, or rescan directory. Used for SPA routing.
        /// </summary>
        /// <param name="resource">The file information.</param>
        /// <param name="baseUrl">The resource base url.</param>
        /// <returns>Returns a route or empty string.</returns>
        string GetIndexFile(IFileInformation resource, string baseUrl);
    }
}
