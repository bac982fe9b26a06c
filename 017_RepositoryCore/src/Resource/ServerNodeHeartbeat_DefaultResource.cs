using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ServerNodeHeartbeat, served by the generic default resource.
    /// </summary>
    internal class ServerNodeHeartbeat_DefaultResource : DefaultResource<global::Repository.Domain.Model.ServerNodeHeartbeat>, IServerNodeHeartbeat_DefaultResource
    {
    }
}
