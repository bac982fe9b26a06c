using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ServiceCluster, served by the generic default resource.
    /// </summary>
    internal class ServiceCluster_DefaultResource : DefaultResource<global::Repository.Domain.Model.ServiceCluster>, IServiceCluster_DefaultResource
    {
    }
}
