using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for License, served by the generic default resource.
    /// </summary>
    internal class License_DefaultResource : DefaultResource<global::Repository.Domain.Model.License>, ILicense_DefaultResource
    {
    }
}
