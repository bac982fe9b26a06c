using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ReloadTask, served by the generic default resource.
    /// </summary>
    internal class ReloadTask_DefaultResource : DefaultResource<global::Repository.Domain.Model.ReloadTask>, IReloadTask_DefaultResource
    {
    }
}
