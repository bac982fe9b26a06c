using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for AppContentQuota, served by the generic default resource.
    /// </summary>
    internal class AppContentQuota_DefaultResource : DefaultResource<global::Repository.Domain.Model.AppContentQuota>, IAppContentQuota_DefaultResource
    {
    }
}
