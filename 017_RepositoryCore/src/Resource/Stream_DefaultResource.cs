using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for Stream, served by the generic default resource.
    /// </summary>
    internal class Stream_DefaultResource : DefaultResource<global::Repository.Domain.Model.Stream>, IStream_DefaultResource
    {
    }
}
