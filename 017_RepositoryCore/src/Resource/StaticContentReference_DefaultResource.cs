using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for StaticContentReference, served by the generic default resource.
    /// </summary>
    internal class StaticContentReference_DefaultResource : DefaultResource<global::Repository.Domain.Model.StaticContentReference>, IStaticContentReference_DefaultResource
    {
    }
}
