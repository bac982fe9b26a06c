/*
 * Fetches resource objects by type and ID for rules-engine evaluation and keeps every fetched
 * object in a per-type cache for the lifetime of this instance. A cache hit returns at once. A
 * miss reads from the dynamic model repository with security disabled: either the single object,
 * or every object of that type once enough of them are already cached.
 */
using System;
using System.Collections.Generic;

using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common.Configuration;

using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Domain.Model.Interfaces;
using Repository.Localization;
using Repository.Core.Validation;


namespace Repository.Core.Security
{
    public class CachingResourceObjectFetcher : ICachingResourceObjectFetcher
    {
        /// <summary>
        /// The outer key is the CLR type and the inner key is the object ID; no entry is ever
        /// removed.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<Guid, IResourceObject>> _storage =
            new Dictionary<Type, Dictionary<Guid, IResourceObject>>();

        private readonly int _readAllThreshold;
        private readonly IDynamicModelRepository _dynamicModelRepository;
        private readonly IPrivileges _privileges;

        public CachingResourceObjectFetcher(
            INodeConfig nodeConfig,
            IDynamicModelRepository dynamicModelRepository,
            IPrivileges privileges)
        {
            // The count of cached objects of one type at which a miss switches from a single read
            // to reading all objects of that type.
            _readAllThreshold = nodeConfig.AppConfig.RulesEngineObjectCachingReadAllThreshold;
            _dynamicModelRepository = dynamicModelRepository;
            _privileges = privileges;
        }

        public IResourceObject FetchResourceObject(Type type, Guid id)
        {
            if (!_storage.ContainsKey(type))
            {
                _storage.Add(type, new Dictionary<Guid, IResourceObject>());
            }

            if (_storage[type].TryGetValue(id, out var existingResourceObject))
            {
                return existingResourceObject;
            }

            using (_privileges.DisableSecurity())
            {
                // With a threshold of 3, the first three misses for a type each read one object.
                // The fourth miss loads the whole type, and later IDs of that type then hit the
                // cache.
                if (_storage[type].Keys.Count >= _readAllThreshold)
                {
                    foreach (IResourceObject resourceObject in _dynamicModelRepository.GetAll(type))
                    {
                        _storage[type][resourceObject.ID] = resourceObject;
                    }

                    // After a full read, an ID that is still absent does not exist. The error is
                    // built from a fresh instance of type, so type needs a parameterless
                    // constructor and must be an ISchemaPathObject.
                    if (!_storage[type].TryGetValue(id, out var fetchedResourceObject))
                    {
                        throw new EntityNotFoundException(
                            new BrokenRule((ISchemaPathObject) Activator.CreateInstance(type),
                                () => QRS.repository_core_repository_common_modelrepository_get_item_missing));
                    }

                    return fetchedResourceObject;
                }
                else
                {
                    var fetchedResourceObject = _dynamicModelRepository.Get(type, id);
                    _storage[type][id] = fetchedResourceObject;
                    return fetchedResourceObject;
                }
            }

        }
    }
}
