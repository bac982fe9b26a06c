using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for UserSyncTaskOperational, served by the generic default resource.
    /// </summary>
    internal class UserSyncTaskOperational_DefaultResource : DefaultResource<global::Repository.Domain.Model.UserSyncTaskOperational>, IUserSyncTaskOperational_DefaultResource
    {
    }
}
