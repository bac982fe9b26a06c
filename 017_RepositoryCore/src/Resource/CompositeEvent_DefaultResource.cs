using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for CompositeEvent, served by the generic default resource.
    /// </summary>
    internal class CompositeEvent_DefaultResource : DefaultResource<global::Repository.Domain.Model.CompositeEvent>, ICompositeEvent_DefaultResource
    {
    }
}
