using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    /// <summary>
    /// Cache for usage within the lifetime-scope of a repository. This cache stores objects in the local call context.
    /// When upon the expiring of the lifetime scope(OWIN context or a WCF session), all cache entries related to a repository should be immediately removed.
    /// This is handled through the registration set during autofac configuration.
    /// </summary>
    public interface ILifetimeScopeEntityCache
    {
        /// <summary>
        /// Returns true if caching is disabled
        /// </summary>
        bool Disabled { get; }

        /// <summary>
        /// Enables entity caching.
        /// </summary>
        void Enable();

        /// <summary>
        /// Disables entity caching. Could be used to disable cache if entities need to be written into db from multiple contexts.
        /// </summary>
        void Disable();

        /// <summary>
        /// Scope caching disablement. This will be active until the method goes out of context. Use "using" when calling this method.
        /// </summary>
        LifetimeScopeEntityCache.DisabledCacheScopeManager DisabledCacheScope();

        /// <summary>
        /// Tries to get an item from cache by id.
        /// </summary>
        bool TryGetCachedItem<T>(Guid id, out T item) where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Tries to get a cached item using a Predicate
        /// </summary>
        bool TryGetCachedItem<T>(Expression<Func<T, bool>> expression, out T item) where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Caches the item. If idOnly flag is used, only the items' id is cached.
        /// </summary>
        T CacheItem<T>(T item, bool idOnly = false) where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Caches the item's id.
        /// </summary>
        void CacheItemId<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Checks if the cache contains the given id.
        /// </summary>
        bool ExistsById<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// Updates the cache after saving transaction items
        /// </summary>
        void UpdateCache(IEnumerable<TransactionItem> transactionItems);

        /// <summary>
        /// Clears the cache
        /// </summary>
        void ClearCache();
    }
}
