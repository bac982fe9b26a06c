using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for ContentLibrary, served by the generic default resource.
    /// </summary>
    internal class ContentLibrary_DefaultResource : DefaultResource<global::Repository.Domain.Model.ContentLibrary>, IContentLibrary_DefaultResource
    {
    }
}
