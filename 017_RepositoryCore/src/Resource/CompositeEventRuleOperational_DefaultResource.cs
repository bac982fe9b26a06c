using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for CompositeEventRuleOperational, served by the generic default resource.
    /// </summary>
    internal class CompositeEventRuleOperational_DefaultResource : DefaultResource<global::Repository.Domain.Model.CompositeEventRuleOperational>, ICompositeEventRuleOperational_DefaultResource
    {
    }
}
