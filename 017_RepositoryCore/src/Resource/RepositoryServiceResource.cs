/*
 * Returns the repository service record for the local node, which is whatever the local service
 * lookup holds for RepositoryService.
 */
using Repository.Core.Resource.Common;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    internal class RepositoryServiceResource : IRepositoryServiceResource
    {
        private readonly ILocalServiceLookup _localServiceLookup;

        public RepositoryServiceResource(ILocalServiceLookup localServiceLookup)
        {
            _localServiceLookup = localServiceLookup;
        }

        public RepositoryService GetLocal()
        {
            return _localServiceLookup.Get<RepositoryService>();
        }
    }
}
