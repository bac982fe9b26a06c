using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for VirtualProxyConfig, served by the generic default resource.
    /// </summary>
    internal class VirtualProxyConfig_DefaultResource : DefaultResource<global::Repository.Domain.Model.VirtualProxyConfig>, IVirtualProxyConfig_DefaultResource
    {
    }
}
