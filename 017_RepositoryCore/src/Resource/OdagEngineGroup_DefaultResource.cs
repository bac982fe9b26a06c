using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for OdagEngineGroup, served by the generic default resource.
    /// </summary>
    internal class OdagEngineGroup_DefaultResource : DefaultResource<global::Repository.Domain.Model.OdagEngineGroup>, IOdagEngineGroup_DefaultResource
    {
    }
}
