using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for SystemInfo, served by the generic default resource.
    /// </summary>
    internal class SystemInfo_DefaultResource : DefaultResource<global::Repository.Domain.Model.SystemInfo>, ISystemInfo_DefaultResource
    {
    }
}
