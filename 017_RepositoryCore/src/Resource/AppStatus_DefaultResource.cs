using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for AppStatus, served by the generic default resource.
    /// </summary>
    internal class AppStatus_DefaultResource : DefaultResource<global::Repository.Domain.Model.AppStatus>, IAppStatus_DefaultResource
    {
    }
}
