using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for MimeType, served by the generic default resource.
    /// </summary>
    internal class MimeType_DefaultResource : DefaultResource<global::Repository.Domain.Model.MimeType>, IMimeType_DefaultResource
    {
    }
}
