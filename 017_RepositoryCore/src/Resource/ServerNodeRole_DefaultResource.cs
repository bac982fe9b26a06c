using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ServerNodeRole, served by the generic default resource.
    /// </summary>
    internal class ServerNodeRole_DefaultResource : DefaultResource<global::Repository.Domain.Model.ServerNodeRole>, IServerNodeRole_DefaultResource
    {
    }
}
