// Stand-in for EFCache.CachingProviderServices: wraps the store's Entity Framework provider services so that query
// results are served from the cache, and commands that write an entity set invalidate the results that read it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace EFCache
{
    public class CachingProviderServices : DbProviderServices
    {
        private readonly DbProviderServices _providerServices;
        private readonly CacheTransactionHandler _cacheTransactionHandler;
        private readonly CachingPolicy _cachingPolicy;

        public CachingProviderServices(DbProviderServices providerServices, CacheTransactionHandler cacheTransactionHandler, CachingPolicy cachingPolicy = null)
        {
            _providerServices = providerServices;
            _cacheTransactionHandler = cacheTransactionHandler;
            _cachingPolicy = cachingPolicy ?? new CachingPolicy();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var definition = _providerServices.CreateCommandDefinition(providerManifest, commandTree);
            var sets = new EntitySetCollector();
            if (commandTree is DbQueryCommandTree query)
            {
                sets.VisitExpression(query.Query);
            }
            else if (commandTree is DbModificationCommandTree modification)
            {
                sets.VisitExpression(modification.Target.Expression);
            }
            return new CachingCommandDefinition(definition, new ReadOnlyCollection<EntitySetBase>(sets.Sets.Distinct().ToList()),
                commandTree is DbQueryCommandTree, _cacheTransactionHandler, _cachingPolicy);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection) => _providerServices.GetProviderManifestToken(connection);

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => _providerServices.GetProviderManifest(manifestToken);

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value) =>
            _providerServices.SetParameterValue(parameter, parameterType, value);

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) =>
            _providerServices.DatabaseExists(connection, commandTimeout, storeItemCollection);

        /// <summary>
        /// Deleting a database and the script methods are not forwarded, so they reach
        /// DbProviderServices' defaults, which throw; EFCache forwards them to the wrapped
        /// provider.
        /// </summary>
        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) =>
            _providerServices.CreateDatabase(connection, commandTimeout, storeItemCollection);

        private class EntitySetCollector : BasicCommandTreeVisitor
        {
            public readonly List<EntitySetBase> Sets = new List<EntitySetBase>();

            public override void Visit(DbScanExpression expression) => Sets.Add(expression.Target);
        }
    }
}
