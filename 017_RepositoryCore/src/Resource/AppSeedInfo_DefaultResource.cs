using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for AppSeedInfo, served by the generic default resource.
    /// </summary>
    internal class AppSeedInfo_DefaultResource : DefaultResource<global::Repository.Domain.Model.AppSeedInfo>, IAppSeedInfo_DefaultResource
    {
    }
}
