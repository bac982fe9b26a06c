using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ReloadTaskOperational, served by the generic default resource.
    /// </summary>
    internal class ReloadTaskOperational_DefaultResource : DefaultResource<global::Repository.Domain.Model.ReloadTaskOperational>, IReloadTaskOperational_DefaultResource
    {
    }
}
