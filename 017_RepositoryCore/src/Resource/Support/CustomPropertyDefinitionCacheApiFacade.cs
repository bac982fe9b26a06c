/*
 * Exposes the custom property definition cache through the generic cache API: CacheInfo reports
 * its entry count and modified date, and InvalidateCache reloads it from every stored
 * CustomPropertyDefinition, cast to the rules engine's definition interface.
 */
using Garvovex.RulesEngine.Cache;
using Garvovex.Sense.Logging;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System.Linq;

namespace Repository.Core.Resource.Support
{
    public class CustomPropertyDefinitionCacheApiFacade : ICacheApi
    {
        private readonly ICustomPropertyDefinitionCache _customPropertyDefinitionCache;
        private readonly ISecurityWorkScope _securityWorkScope;

        public CustomPropertyDefinitionCacheApiFacade(ICustomPropertyDefinitionCache customPropertyDefinitionCache, ISecurityWorkScope securityWorkScope)
        {
            _customPropertyDefinitionCache = customPropertyDefinitionCache;
            _securityWorkScope = securityWorkScope;
        }

        public CacheType CacheType => CacheType.CustomPropertyDefinitionCache;

        /// <summary>
        /// A new CacheInfo is built on each read, and Count() enumerates the whole cache every
        /// time.
        /// </summary>
        public CacheInfo CacheInfo => new CacheInfo
        {
            Size = _customPropertyDefinitionCache.Cache.Count(),
            ModifiedDate = _customPropertyDefinitionCache.ModifiedDate
        };

        public void InvalidateCache()
        {
            // WorkDisabled supplies the repository for the callback. Initialize receives the
            // complete current list. An entity that does not implement the interface makes Cast
            // throw.
            _securityWorkScope.WorkDisabled<IModelRepository<CustomPropertyDefinition>>(
                repo => _customPropertyDefinitionCache
                    .Initialize(repo.GetAll().Cast<Garvovex.RulesEngine.Interfaces.IRulesEngineCustomPropertyDefinition>().ToList())
            );
        }
    }
}
