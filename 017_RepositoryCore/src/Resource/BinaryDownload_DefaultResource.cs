using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for BinaryDownload, served by the generic default resource.
    /// </summary>
    internal class BinaryDownload_DefaultResource : DefaultResource<global::Repository.Domain.Model.BinaryDownload>, IBinaryDownload_DefaultResource
    {
    }
}
