using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for AppContent, served by the generic default resource.
    /// </summary>
    internal class AppContent_DefaultResource : DefaultResource<global::Repository.Domain.Model.AppContent>, IAppContent_DefaultResource
    {
    }
}
