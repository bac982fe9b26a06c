using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for SharedContent, served by the generic default resource.
    /// </summary>
    internal class SharedContent_DefaultResource : DefaultResource<global::Repository.Domain.Model.SharedContent>, ISharedContent_DefaultResource
    {
    }
}
