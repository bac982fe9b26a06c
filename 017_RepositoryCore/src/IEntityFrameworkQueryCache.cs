/*
 * Declares a string-keyed cache of query results with size, hit, miss and invalidation counters,
 * dropping entries by key or by entity set.
 */
using System.Collections.Generic;
using System.Runtime.Caching;

namespace Repository.Core
{
    public interface IEntityFrameworkQueryCache
    {
        long CacheSize { get; }
        long CacheHits { get; }
        long CacheMisses { get; }
        long CacheInvalidations { get; }
        void SetCacheLogInterval(System.TimeSpan interval);
        /// <summary>
        /// The bool says whether the key was found, and the out parameter gives the value.
        /// </summary>
        bool GetItem(string key, out object value);
        void OnRemovedEntry(CacheEntryRemovedArguments arguments);
        void PutItem(string key, object value, IEnumerable<string> dependentEntitySets, System.TimeSpan slidingExpiration, System.DateTimeOffset absoluteExpiration);
        void InvalidateSets(IEnumerable<string> entitySets);
        void InvalidateItem(string key);
    }
}
