using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for UserSyncTask, served by the generic default resource.
    /// </summary>
    internal class UserSyncTask_DefaultResource : DefaultResource<global::Repository.Domain.Model.UserSyncTask>, IUserSyncTask_DefaultResource
    {
    }
}
