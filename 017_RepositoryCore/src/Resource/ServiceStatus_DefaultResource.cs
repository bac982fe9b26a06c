using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ServiceStatus, served by the generic default resource.
    /// </summary>
    internal class ServiceStatus_DefaultResource : DefaultResource<global::Repository.Domain.Model.ServiceStatus>, IServiceStatus_DefaultResource
    {
    }
}
