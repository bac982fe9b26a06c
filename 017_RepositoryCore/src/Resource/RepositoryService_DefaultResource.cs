using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for RepositoryService, served by the generic default resource.
    /// </summary>
    internal class RepositoryService_DefaultResource : DefaultResource<global::Repository.Domain.Model.RepositoryService>, IRepositoryService_DefaultResource
    {
    }
}
