// Stand-in for EFCache.CacheTransactionHandler: an Entity Framework transaction interceptor that keeps the cache
// consistent with transactions. Inside a transaction nothing is read from or written to the cache; the entity sets
// written in it are invalidated when it commits and forgotten when it rolls back.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;

namespace EFCache
{
    public class CacheTransactionHandler : IDbTransactionInterceptor
    {
        private readonly ICache _cache;
        private readonly Dictionary<DbTransaction, HashSet<string>> _affectedSets = new Dictionary<DbTransaction, HashSet<string>>();

        public CacheTransactionHandler(ICache cache) => _cache = cache ?? throw new ArgumentNullException(nameof(cache));

        public virtual bool GetItem(DbTransaction transaction, string key, out object value)
        {
            value = null;
            return transaction == null && _cache.GetItem(key, out value);
        }

        public virtual void PutItem(DbTransaction transaction, string key, object value, IEnumerable<string> dependentEntitySets,
            TimeSpan slidingExpiration, DateTimeOffset absoluteExpiration)
        {
            if (transaction == null)
            {
                _cache.PutItem(key, value, dependentEntitySets, slidingExpiration, absoluteExpiration);
            }
        }

        public virtual void InvalidateSets(DbTransaction transaction, IEnumerable<string> entitySets)
        {
            if (transaction == null)
            {
                _cache.InvalidateSets(entitySets);
                return;
            }

            lock (_affectedSets)
            {
                if (!_affectedSets.TryGetValue(transaction, out var sets))
                {
                    _affectedSets[transaction] = sets = new HashSet<string>();
                }
                sets.UnionWith(entitySets);
            }
        }

        private HashSet<string> Take(DbTransaction transaction)
        {
            lock (_affectedSets)
            {
                if (_affectedSets.TryGetValue(transaction, out var sets))
                {
                    _affectedSets.Remove(transaction);
                }
                return sets;
            }
        }

        public void Committed(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext)
        {
            var sets = Take(transaction);
            if (sets != null && interceptionContext.Exception == null)
            {
                _cache.InvalidateSets(sets);
            }
        }

        public void RolledBack(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext) => Take(transaction);

        public void Disposed(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext) => Take(transaction);

        public void ConnectionGetting(DbTransaction transaction, DbTransactionInterceptionContext<DbConnection> interceptionContext) { }
        public void ConnectionGot(DbTransaction transaction, DbTransactionInterceptionContext<DbConnection> interceptionContext) { }
        public void IsolationLevelGetting(DbTransaction transaction, DbTransactionInterceptionContext<IsolationLevel> interceptionContext) { }
        public void IsolationLevelGot(DbTransaction transaction, DbTransactionInterceptionContext<IsolationLevel> interceptionContext) { }
        public void Committing(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext) { }
        public void Disposing(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext) { }
        public void RollingBack(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext) { }
    }
}
