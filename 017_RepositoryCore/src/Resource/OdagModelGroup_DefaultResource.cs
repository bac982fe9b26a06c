using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for OdagModelGroup, served by the generic default resource.
    /// </summary>
    internal class OdagModelGroup_DefaultResource : DefaultResource<global::Repository.Domain.Model.OdagModelGroup>, IOdagModelGroup_DefaultResource
    {
    }
}
