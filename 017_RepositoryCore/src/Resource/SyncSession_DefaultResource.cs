using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for SyncSession, served by the generic default resource.
    /// </summary>
    internal class SyncSession_DefaultResource : DefaultResource<global::Repository.Domain.Model.SyncSession>, ISyncSession_DefaultResource
    {
    }
}
