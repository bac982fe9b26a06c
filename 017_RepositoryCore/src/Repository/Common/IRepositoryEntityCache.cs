/*
 * Declares a cache of persistable entities. It can be reset per type, filled or synced from entity
 * sequences, updated from a list of TransactionItem values, and queried through IQueryable,
 * Single, Find and GetCount. Generic members require T to be a class implementing
 * IPersistableObject and ICopyable<T>, and the interface also inherits ICachedEntity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Repository.Core.Repository.Lookup;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    public interface IRepositoryEntityCache : ICachedEntity
    {
        void ResetCache<T>() where T : class, IPersistableObject, ICopyable<T>;

        void UpdateCache(IList<TransactionItem> transactionItems);

        /// <summary>
        /// includeNavigational defaults to true, so callers that omit it get the true case.
        /// </summary>
        void AddToCache<T>(IEnumerable<T> items, bool includeNavigational = true) where T : class, IPersistableObject, ICopyable<T>;

        void SyncInitialCache<T>(IEnumerable<T> items) where T : class, IPersistableObject, ICopyable<T>;

        IQueryable<T> All<T>(params Expression<Func<T, object>>[] forceLoadReferenceProperties) where T : class, IPersistableObject, ICopyable<T>;

        T Single<T>(object key) where T : class, IPersistableObject, ICopyable<T>;

        T Single<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>;

        IQueryable<T> Find<T>(Expression<Func<T, bool>> expression, params Expression<Func<T, object>>[] forceLoadReferenceProperties) where T : class, IPersistableObject, ICopyable<T>;

        int GetCount<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>;

        /// <summary>
        /// SetInitialized takes a runtime Type and an explicit bool, so a type can be marked either
        /// way.
        /// </summary>
        void SetInitialized(Type type, bool isInitialized);
    }
}
