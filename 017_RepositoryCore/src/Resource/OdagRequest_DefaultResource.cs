using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for OdagRequest, served by the generic default resource.
    /// </summary>
    internal class OdagRequest_DefaultResource : DefaultResource<global::Repository.Domain.Model.OdagRequest>, IOdagRequest_DefaultResource
    {
    }
}
