using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for UserDirectory, served by the generic default resource.
    /// </summary>
    internal class UserDirectory_DefaultResource : DefaultResource<global::Repository.Domain.Model.UserDirectory>, IUserDirectory_DefaultResource
    {
    }
}
