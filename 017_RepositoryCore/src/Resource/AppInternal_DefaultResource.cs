using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for AppInternal, served by the generic default resource.
    /// </summary>
    internal class AppInternal_DefaultResource : DefaultResource<global::Repository.Domain.Model.AppInternal>, IAppInternal_DefaultResource
    {
    }
}
