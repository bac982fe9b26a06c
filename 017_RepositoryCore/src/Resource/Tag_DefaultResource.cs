using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for Tag, served by the generic default resource.
    /// </summary>
    internal class Tag_DefaultResource : DefaultResource<global::Repository.Domain.Model.Tag>, ITag_DefaultResource
    {
    }
}
