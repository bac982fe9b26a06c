using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ProxyService, served by the generic default resource.
    /// </summary>
    internal class ProxyService_DefaultResource : DefaultResource<global::Repository.Domain.Model.ProxyService>, IProxyService_DefaultResource
    {
    }
}
