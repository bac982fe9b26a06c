using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for CompositeEventOperational, served by the generic default resource.
    /// </summary>
    internal class CompositeEventOperational_DefaultResource : DefaultResource<global::Repository.Domain.Model.CompositeEventOperational>, ICompositeEventOperational_DefaultResource
    {
    }
}
