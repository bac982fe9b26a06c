/*
 * Caches persistable entities for one scope, keyed by type and ID, and also tracks a separate set
 * of (type, ID) pairs for existence checks. Entities go in as copies and come out as copies, so
 * callers never hold the cached instance. Caching is bypassed when the node config says
 * single-node-only, when the type is excluded, or while Disabled is set; DisabledCacheScopeManager
 * sets Disabled for the length of a using block. UpdateCache evicts entities named in transaction
 * items by calling the generic DeleteItemCache through reflection for each item's type. Both
 * stores are read and written under a lock on _cacheLock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Common.Configuration;

namespace Repository.Core.Repository.Common
{
    public class LifetimeScopeEntityCache : ILifetimeScopeEntityCache
    {
        /// <summary>
        /// Entities of these types are never cached or evicted; IsActive and DeleteItemCache both
        /// check this set.
        /// </summary>
        private static readonly HashSet<Type> _excludedTypes = new HashSet<Type>
        {
            typeof(Domain.Model.FileExtensionWhiteList),
            typeof(Domain.Model.ContentLibrary),
            typeof(Domain.Model.Extension),
            typeof(Domain.Model.SharedContent)
        };
        /// <summary>
        /// Static and shared by all instances: holds one closed DeleteItemCache method per entity
        /// type, so the reflection lookup runs once per type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, MethodInfo> _deleteMethods = new ConcurrentDictionary<Type, MethodInfo>();
        private readonly INodeConfig _nodeConfig;
        /// <summary>
        /// Maps each entity type to its cached copies, keyed by ID.
        /// </summary>
        private readonly ConcurrentDictionary<Type, IDictionary<Guid, IPersistableObject>> _cachedItems = new ConcurrentDictionary<Type, IDictionary<Guid, IPersistableObject>>();
        /// <summary>
        /// Known IDs, including ones recorded with idOnly or CacheItemId that have no stored
        /// entity; ExistsById reads only this set.
        /// </summary>
        private readonly HashSet<Tuple<Type, Guid>> _cachedItemIds = new HashSet<Tuple<Type, Guid>>();
        private readonly ReaderWriterLockSlim _cacheLock = new ReaderWriterLockSlim();

        private bool _disposed;

        public LifetimeScopeEntityCache(INodeConfig nodeConfig)
        {
            _nodeConfig = nodeConfig;
        }

        public bool Disabled { get; private set; }

        public void Enable()
        {
            Disabled = false;
        }

        public void Disable()
        {
            Disabled = true;
        }

        public LifetimeScopeEntityCache.DisabledCacheScopeManager DisabledCacheScope()
        {
            return new LifetimeScopeEntityCache.DisabledCacheScopeManager(this);
        }

        /// <summary>
        /// All three checks must pass; failing any of them makes callers act as on a cache miss.
        /// </summary>
        private bool IsActive<T>() where T : class, IPersistableObject, ICopyable<T>
        {
            if ((bool)_nodeConfig.SingleNodeOnly)
            {
                return false;
            }

            if (IsExcluded<T>())
            {
                return false;
            }

            if (Disabled)
            {
                return false;
            }

            return true;
        }

        private static bool IsExcluded<T>() where T : class, IPersistableObject, ICopyable<T>
        {
            return _excludedTypes.Contains(typeof(T));
        }

        public bool TryGetCachedItem<T>(Guid id, out T item) where T : class, IPersistableObject, ICopyable<T>
        {
            item = default(T);
            if (!IsActive<T>()) return false;

            lock (_cacheLock)
            {
                if (_cachedItems.TryGetValue(typeof(T), out var items) &&
                    items.TryGetValue(id, out var persistableObject))
                {
                    // Hands out a full copy, so changes the caller makes never alter the cached
                    // entry.
                    item = ((T)persistableObject).GetFullCopy();
                    return true;
                }
            }

            return false;
        }


        public bool TryGetCachedItem<T>(Expression<Func<T, bool>> expression, out T item) where T : class, IPersistableObject, ICopyable<T>
        {
            item = default(T);
            if (!IsActive<T>()) return false;

            
            // Reuses the predicate's own parameter so the rebuilt lambda's body stays bound to it.
            var parameter = expression.Parameters.FirstOrDefault() ?? Expression.Parameter(typeof(T));
            // The body is wrapped in try/catch returning false, so a predicate that throws for one
            // cached item, for example x => x.Owner.Name == "a" when Owner is null, counts that
            // item as a non-match instead of failing the lookup.
            expression = Expression.Lambda<Func<T, bool>>(Expression.TryCatch(expression.Body, Expression.Catch(typeof(Exception), Expression.Constant(false))), parameter);
            
            lock (_cacheLock)
            {
                if (_cachedItems.TryGetValue(typeof(T), out var items))
                {
                    // Compiled on every call; if several items match, the first in dictionary
                    // order wins.
                    var temp = (T) items.Values.Cast<T>().Where(expression.Compile()).FirstOrDefault();
                    if (temp != null)
                    {
                        item = temp.GetFullCopy();
                        return true;
                    }
                }
            }
            return false;
        }

        public T CacheItem<T>(T item, bool idOnly = false) where T : class, IPersistableObject, ICopyable<T>
        {
            if (!IsActive<T>()) return item;
            if (item == null) return item;

            // What gets stored is a copy plus navigation properties, separate from the caller's
            // object.
            var defensiveCopy = item.GetCopy();
            defensiveCopy.CopyNavigationalProperties(item);

            lock (_cacheLock)
            {
                if (!idOnly)
                {
                    IDictionary<Guid, IPersistableObject> items = null;
                    if (_cachedItems.TryGetValue(typeof(T), out items))
                    {
                        // Overwrites any earlier entry with the same ID.
                        items[item.ID] = defensiveCopy;
                    }
                    else
                    {
                        items = new Dictionary<Guid, IPersistableObject> { { item.ID, defensiveCopy } };
                        _cachedItems.TryAdd(typeof(T), items);
                    }
                }

                // The ID is recorded even when idOnly is true, so ExistsById finds it while
                // TryGetCachedItem does not.
                if (!_cachedItemIds.Contains(new Tuple<Type, Guid>(typeof(T), item.ID)))
                {
                    _cachedItemIds.Add(new Tuple<Type, Guid>(typeof(T), item.ID));
                }

                // Returns a fresh copy of the stored entry rather than the stored instance or the
                // input.
                var friend = defensiveCopy.GetCopy();
                friend.CopyNavigationalProperties(defensiveCopy);
                return friend;
            }
        }

        /// <summary>
        /// Caches only the ID of an item to be retrieved later using the ExistsById method
        /// Does not cache any of the resource object's properties
        /// </summary>
        /// <typeparam name="T">The type of the resource object (Ex: User, XUser, App, Engine, etc.)</typeparam>
        /// <param name="id">The ID of the resource object</param>
        public void CacheItemId<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>
        {
            if (!IsActive<T>()) return;
            // An empty ID is ignored and never recorded.
            if (id == Guid.Empty) return;

            lock (_cacheLock)
            {
                if (!_cachedItemIds.Contains(new Tuple<Type, Guid>(typeof(T), id)))
                {
                    _cachedItemIds.Add(new Tuple<Type, Guid>(typeof(T), id));
                }
            }
        }

        /// <summary>
        /// Ensures that cached items that are found in a list of Transaction Items are removed from
        /// the cache
        /// </summary>
        /// <param name="transactionItems">The list of Transaction Items being retrieved</param>
        public void UpdateCache(IEnumerable<TransactionItem> transactionItems)
        {
            // Only single-node mode stops eviction here; Disabled does not, and DeleteItemCache
            // checks exclusion for each type.
            if ((bool)_nodeConfig.SingleNodeOnly) return;

            foreach (var item in transactionItems)
            {
                // The method is found by its name string, so renaming DeleteItemCache makes this
                // lookup fail at runtime.
                var deleteMethod = _deleteMethods.GetOrAdd(item.Type, type => GetType().GetMethod("DeleteItemCache", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(type));
                if (item.IsBatch)
                {
                    // A batch evicts every key in FinalItemPairs; a batch with null pairs evicts
                    // nothing.
                    if (item.FinalItemPairs != null)
                    {
                        foreach (var id in item.FinalItemPairs.Select(pair => pair.Key))
                        {
                            deleteMethod.Invoke(this, new object[] { id, true });
                        }
                    }
                }
                else
                {
                    // Passing true for cleanId also drops the ID from the ID set, so ExistsById
                    // stops reporting it.
                    deleteMethod.Invoke(this, new object[] { item.ID, true });
                }
            }
        }

        /// <summary>
        /// Checks if a resource object is currently in the cache
        /// </summary>
        /// <typeparam name="T">The type of the resource object (Ex: User, XUser, App, Engine, etc.)</typeparam>
        /// <param name="id">The ID of the resource object</param>
        /// <returns>True if the resource object in cache ID list, false otherwise</returns>
        public bool ExistsById<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>
        {
            if (!IsActive<T>()) return false;

            return _cachedItemIds.Contains(new Tuple<Type, Guid>(typeof(T), id));
        }

        /// <summary>
        /// Unlike IsActive, this ignores Disabled, so entries still get evicted inside a
        /// DisabledCacheScope.
        /// </summary>
        private void DeleteItemCache<T>(Guid id, bool cleanId) where T : class, IPersistableObject, ICopyable<T>
        {
            if ((bool)_nodeConfig.SingleNodeOnly) return;
            if (IsExcluded<T>()) return;

            lock (_cacheLock)
            {
                if (_cachedItems.TryGetValue(typeof(T), out var items) && items.ContainsKey(id))
                {
                    items.Remove(id);
                }
                if (cleanId && _cachedItemIds.Contains(new Tuple<Type, Guid>(typeof(T), id)))
                {
                    _cachedItemIds.Remove(new Tuple<Type, Guid>(typeof(T), id));
                }
            }            
        }

        public void ClearCache()
        {
            // Empties both the entity store and the ID set; in single-node mode nothing was
            // cached, so it returns early.
            if ((bool)_nodeConfig.SingleNodeOnly) return;

            lock (_cacheLock)
            {
                _cachedItems.Clear();
                _cachedItemIds.Clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the lock is disposed; _disposed makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _cacheLock.Dispose();
            }

            _disposed = true;
        }

        /// <summary>
        /// Re-enables the cache on Dispose only if this manager was the one that disabled it. For
        /// example, an outer scope finds the cache enabled, disables it and sets its flag; a nested
        /// scope sees it already disabled and leaves its flag false; disposing the inner scope
        /// keeps the cache disabled, and only disposing the outer one enables it again.
        /// </summary>
        public class DisabledCacheScopeManager : IDisposable
        {
            private readonly ILifetimeScopeEntityCache _lifetimeScopeEntityCache;
            private readonly bool _cacheDisabledChanged;

            private bool _disposed;

            public DisabledCacheScopeManager(ILifetimeScopeEntityCache lifetimeScopeEntityCache)
            {
                _lifetimeScopeEntityCache = lifetimeScopeEntityCache;
                // Must be read before Disable is called, or the flag would always come out false.
                _cacheDisabledChanged = !_lifetimeScopeEntityCache.Disabled;
                if (!_lifetimeScopeEntityCache.Disabled)
                {
                    _lifetimeScopeEntityCache.Disable();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (_disposed)
                {
                    return;
                }

                if (disposing && _cacheDisabledChanged)
                {
                    _lifetimeScopeEntityCache.Enable();
                }

                _disposed = true;
            }
        }
    }
}
