using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for User, served by the generic default resource.
    /// </summary>
    internal class User_DefaultResource : DefaultResource<global::Repository.Domain.Model.User>, IUser_DefaultResource
    {
    }
}
