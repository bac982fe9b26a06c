using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for SystemRule, served by the generic default resource.
    /// </summary>
    internal class SystemRule_DefaultResource : DefaultResource<global::Repository.Domain.Model.SystemRule>, ISystemRule_DefaultResource
    {
    }
}
