using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for AppObject, served by the generic default resource.
    /// </summary>
    internal class AppObject_DefaultResource : DefaultResource<global::Repository.Domain.Model.AppObject>, IAppObject_DefaultResource
    {
    }
}
