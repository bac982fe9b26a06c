using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for BinaryDelete, served by the generic default resource.
    /// </summary>
    internal class BinaryDelete_DefaultResource : DefaultResource<global::Repository.Domain.Model.BinaryDelete>, IBinaryDelete_DefaultResource
    {
    }
}
