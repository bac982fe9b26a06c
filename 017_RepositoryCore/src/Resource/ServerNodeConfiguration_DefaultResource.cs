using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ServerNodeConfiguration, served by the generic default resource.
    /// </summary>
    internal class ServerNodeConfiguration_DefaultResource : DefaultResource<global::Repository.Domain.Model.ServerNodeConfiguration>, IServerNodeConfiguration_DefaultResource
    {
    }
}
