/*
 * Caches query results in a named MemoryCache and keeps a reverse index from each entity set name
 * to the keys of entries that depend on it. PutItem stores each value wrapped with its entity sets
 * and indexes its key under every set. InvalidateSets looks up those keys and removes the entries,
 * and the removal callback then drops the keys from the remaining sets. All cache and index work
 * runs under a lock on the MemoryCache instance, while counters use Interlocked and are logged on
 * a timer.
 */
namespace Repository.Core
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Runtime.Caching;
    using System.Threading;

    using EFCache;

    using Garvovex.Sense.ExtendedFramework.Extensions;
    using Garvovex.Sense.Logging;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class EntityFrameworkQueryCache : IEntityFrameworkQueryCache, ICache
    {
        private readonly IQSLog _log;
        private readonly MemoryCache _memCache;
        /// <summary>
        /// A plain Dictionary, so every read and write of it happens inside lock(_memCache).
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> _entitySetToKey = new Dictionary<string, HashSet<string>>();

        private long _cacheHits;
        private long _cacheMisses;
        private long _cacheInvalidations;

        public long CacheSize => _memCache?.GetCount() ?? 0;

        public long CacheHits => _cacheHits;

        public long CacheMisses => _cacheMisses;

        public long CacheInvalidations => _cacheInvalidations;

        public System.Timers.Timer _timer;

        public EntityFrameworkQueryCache(IQSLogManager logManager, INodeConfig nodeConfig)
        {
            this._log = logManager.GetLogger(Facility.RepositoryRepo, this.GetType());

            var config = new NameValueCollection();
            // The MemoryCache settings are passed as invariant-culture strings; the polling
            // interval is written as hh:mm:ss, so 90 seconds becomes 00:01:30.
            config.Add("physicalMemoryLimitPercentage", nodeConfig.AppConfig.EntityFrameworkQueryCacheSize.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            config.Add("pollingInterval", nodeConfig.AppConfig.EntityFrameworkQueryCachePollingInterval.Value.ToString(@"hh\:mm\:ss", System.Globalization.CultureInfo.InvariantCulture));
            this._memCache = new MemoryCache("RepositoryQueryCache", config);

            this.SetCacheLogInterval(nodeConfig.AppConfig.EntityFrameworkQueryCacheLoggingInterval);
        }

        private void LogCacheStats(object source, System.Timers.ElapsedEventArgs e)
        {
            this.LogCacheStats();
        }

        public void SetCacheLogInterval(System.TimeSpan interval)
        {
            // A zero or negative interval turns stats logging off by creating no timer.
            if (interval <= System.TimeSpan.Zero)
            {
                return;
            }

            this._timer = new System.Timers.Timer(interval.TotalMilliseconds);
            this._timer.Elapsed += this.LogCacheStats;
            this._timer.AutoReset = true;
            this._timer.Enabled = true;
        }

        private void LogCacheStats()
        {
            this._log.Info($"Query cache Size:{this.CacheSize} Hits:{this.CacheHits} Misses:{this.CacheMisses} Invalidations:{this.CacheInvalidations}".AsInvariant());
        }

        public bool GetItem(string key, out object value)
        {
            if (key == null)
                throw new System.ArgumentNullException(nameof(key));

            // A miss leaves value null; a hit returns the object unwrapped from its
            // RepositoryCacheEntry, the wrapper PutItem puts around every value.
            value = null;
            lock (this._memCache)
            {
                CacheItem cacheItem = this._memCache.GetCacheItem(key);
                if (cacheItem != null)
                {
                    RepositoryCacheEntry cacheEntry = (RepositoryCacheEntry)cacheItem.Value;
                    value = cacheEntry.Value;
                    Interlocked.Increment(ref _cacheHits);
                    return true;
                }
            }
            // The miss count is raised after the lock is released; Interlocked keeps it correct
            // without the lock.
            Interlocked.Increment(ref _cacheMisses);
            return false;
        }

        /// <summary>
        /// Runs as the RemovedCallback of each entry PutItem adds, and takes the key out of the key
        /// set of every entity set that entry listed, skipping sets InvalidateSets has already
        /// dropped from the index.
        /// </summary>
        public void OnRemovedEntry(CacheEntryRemovedArguments arguments)
        {
            RepositoryCacheEntry entry = (RepositoryCacheEntry)arguments.CacheItem.Value;

            lock (this._memCache)
            {
                foreach (var entry_set in entry.EntitySets)
                {
                    if (_entitySetToKey.TryGetValue(entry_set, out HashSet<string> keys))
                    {
                        keys.Remove(arguments.CacheItem.Key);
                    }
                }
            }
        }

        public void PutItem(string key, object value, IEnumerable<string> dependentEntitySets, System.TimeSpan slidingExpiration, System.DateTimeOffset absoluteExpiration)
        {
            if (key == null)
                throw new System.ArgumentNullException(nameof(key));

            if (dependentEntitySets == null)
                throw new System.ArgumentNullException(nameof(dependentEntitySets));

            lock (this._memCache)
            {
                // Copied once, so the sequence is enumerated a single time and the same array is
                // stored in the entry and used for indexing.
                string[] entry_sets = dependentEntitySets.ToArray();

                var cachePolicy = new CacheItemPolicy
                {
                    RemovedCallback = OnRemovedEntry
                };

                var cacheItem = new CacheItem(key, new RepositoryCacheEntry(value, entry_sets));

                this._memCache.Add(cacheItem, cachePolicy);

                foreach (var es in entry_sets)
                {
                    if (!_entitySetToKey.TryGetValue(es, out HashSet<string> map_entry))
                    {
                        map_entry = new HashSet<string>();
                        _entitySetToKey[es] = map_entry;
                    }

                    // Example: a key stored with sets Orders and Customers is listed under both,
                    // so invalidating either one removes the entry.
                    map_entry.Add(key);
                }
            }
        }

        public void InvalidateSets(IEnumerable<string> entitySets)
        {
            if (entitySets == null)
                throw new System.ArgumentNullException(nameof(entitySets));

            lock (this._memCache)
            {
                // Gathering keys into a separate set merges keys shared by several sets and keeps
                // the loop below from enumerating the per-set sets that OnRemovedEntry edits.
                HashSet<string> keys = new HashSet<string>();

                foreach (var es in entitySets)
                {
                    if (_entitySetToKey.TryGetValue(es, out HashSet<string> mapped_keys))
                    {
                        keys.UnionWith(mapped_keys);
                        // Keys of removed entries that are still listed under other sets are taken
                        // out by OnRemovedEntry.
                        _entitySetToKey.Remove(es);
                    }
                }

                foreach (var k in keys)
                    InvalidateItem(k);
            }
        }


        public void InvalidateItem(string key)
        {
            if(key == null)
                throw new System.ArgumentNullException(nameof(key));

            lock (this._memCache)
            {
                // Only a key that is present counts as an invalidation; a missing or expired key
                // changes nothing.
                if (this._memCache.GetCacheItem(key) != null)
                {
                    this._memCache.Remove(key);
                    Interlocked.Increment(ref _cacheInvalidations);
                }
            }
        }

        private class RepositoryCacheEntry
        {
            public RepositoryCacheEntry(object value, string[] entitySets)
            {
                this.Value = value;
                this.EntitySets = entitySets;
            }

            public object Value { get; }

            public string[] EntitySets { get; }
        }
    }
}
