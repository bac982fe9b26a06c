/*
 * Looks up a resource object by type and id. On a single-node setup it first tries the repository
 * entity cache and returns a hit only when that hit is an IRepositoryObject. On a miss, or on any
 * other setup, it loads the object from the dynamic model repository with security switched off.
 */
using System;

using Garvovex.RulesEngine.Interfaces;
using Repository.Core.Repository.Common;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common;

namespace Repository.Core.Security
{
    public class ResourceObjectFetcher : IResourceObjectFetcher
    {
        private readonly IDynamicModelRepository _dynamicModelRepository;
        private readonly IPrivileges _privileges;
        private readonly IRepositoryEntityCache _repositoryEntityCache;
        private readonly INodeConfig _nodeConfig;

        public ResourceObjectFetcher(IDynamicModelRepository dynamicModelRepository, IPrivileges privileges, IRepositoryEntityCache repositoryEntityCache, INodeConfig nodeConfig)
        {
            _dynamicModelRepository = dynamicModelRepository;
            _privileges = privileges;
            _repositoryEntityCache = repositoryEntityCache;
            _nodeConfig = nodeConfig;
        }
        
        public IResourceObject FetchResourceObject(Type type, Guid id)
        {
            if (_nodeConfig.SingleNodeOnly)
            {
                if (_repositoryEntityCache.Get(id, type) is IRepositoryObject resource)
                {
                    return resource;
                }
            }
            
            // Security is off only while the object is being fetched. The disposable returned by
            // DisableSecurity is disposed when the block exits, including when Get throws.
            using ( _privileges.DisableSecurity() )
            {
                // The cast to IResourceObject throws if the repository returns an object of
                // another kind.
                return (IResourceObject)_dynamicModelRepository.Get(type, id, false);
            }
        }
    }
}
