using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for OdagService, served by the generic default resource.
    /// </summary>
    internal class OdagService_DefaultResource : DefaultResource<global::Repository.Domain.Model.OdagService>, IOdagService_DefaultResource
    {
    }
}
