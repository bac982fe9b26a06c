// Stand-in for EFCache.CachingCommandDefinition: makes CachingCommands around the store provider's commands.
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;

namespace EFCache
{
    internal class CachingCommandDefinition : DbCommandDefinition
    {
        private readonly DbCommandDefinition _definition;
        private readonly ReadOnlyCollection<EntitySetBase> _affectedEntitySets;
        /// <summary>
        /// Only whether the tree is a query is carried; EFCache also carries whether it calls
        /// non-deterministic functions, which it never caches.
        /// </summary>
        private readonly bool _isQuery;
        private readonly CacheTransactionHandler _cacheTransactionHandler;
        private readonly CachingPolicy _cachingPolicy;

        public CachingCommandDefinition(DbCommandDefinition definition, ReadOnlyCollection<EntitySetBase> affectedEntitySets, bool isQuery,
            CacheTransactionHandler cacheTransactionHandler, CachingPolicy cachingPolicy)
        {
            _definition = definition;
            _affectedEntitySets = affectedEntitySets;
            _isQuery = isQuery;
            _cacheTransactionHandler = cacheTransactionHandler;
            _cachingPolicy = cachingPolicy;
        }

        public override DbCommand CreateCommand() =>
            new CachingCommand(_definition.CreateCommand(), _affectedEntitySets, _isQuery, _cacheTransactionHandler, _cachingPolicy);
    }
}
