using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for EngineService, served by the generic default resource.
    /// </summary>
    internal class EngineService_DefaultResource : DefaultResource<global::Repository.Domain.Model.EngineService>, IEngineService_DefaultResource
    {
    }
}
