/*
 * Clears the repository's caches in one call. The internal management resource first drops its
 * security and rule caches while privileges are elevated, and then the repository factory drops
 * its own cache.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Util;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public class CacheResource : ICacheResource
    {
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IInternalManagementResource _internalManagementResource;
        private readonly IPrivileges _privileges;

        public CacheResource(IRepositoryFactoryFacade repositoryFactory, IInternalManagementResource internalManagementResource, IPrivileges privileges)
        {
            _repositoryFactory = repositoryFactory;
            _internalManagementResource = internalManagementResource;
            _privileges = privileges;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository)]
        public void InvalidateCache()
        {
            // The using block ends the elevation once both internal invalidations return, and also
            // ends it if one of them throws.
            using (_privileges.ElevatePrivileges())
            {
                // Both permission caches, the security filter results and the rules they come from, are cleared.
                _internalManagementResource.InvalidateCache(CacheType.Security);
                _internalManagementResource.InvalidateCache(CacheType.Rule);
            }

            // This runs after the elevated scope is disposed, so the factory cache is cleared with
            // the caller's own privileges. It is not reached if an internal invalidation throws.
            _repositoryFactory.InvalidateCache();
        }
    }
}
