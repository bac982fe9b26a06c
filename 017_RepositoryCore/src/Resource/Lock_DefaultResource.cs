using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for Lock, served by the generic default resource.
    /// </summary>
    internal class Lock_DefaultResource : DefaultResource<global::Repository.Domain.Model.Lock>, ILock_DefaultResource
    {
    }
}
