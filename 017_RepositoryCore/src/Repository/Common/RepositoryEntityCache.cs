/*
 * Keeps an in-memory copy of persisted entities and serves queries and writes against it, with one
 * table per entity type held in a DataStorage. Each table has its own lock object, created on
 * first use, so work on one type does not block work on another. Committed transaction items
 * arrive through UpdateCache. It acts only on a single-node configuration and only for types
 * marked by SetInitialized, and it dispatches each item by reflection to the generic Add, Update
 * or Delete methods. The generic MethodInfo built for each type is cached. Most reads return
 * copies made by GetCopyFromCache or ToMutable, while Get<T>(Guid) returns the stored instance
 * itself.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Garvovex.Sense.Common;
using Repository.Core.Exceptions;
using Repository.Core.Repository.InMemory;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common;

public class RepositoryEntityCache : IRepositoryEntityCache, ICachedEntity
{
    private readonly DataStorage _dataStorage;
    /// <summary>
    /// Guards the creation of per-type lock objects, so that one type never ends up with two
    /// different locks.
    /// </summary>
    private readonly object _tableLockListLock = new();
    /// <summary>
    /// Each of these dictionaries maps an entity type to the closed generic method that UpdateCache
    /// or Get invokes for it, so reflection lookup happens once per type.
    /// </summary>
    private readonly ConcurrentDictionary<Type, MethodInfo> _addMethodConcurrentDictionary = new();
    private readonly ConcurrentDictionary<Type, MethodInfo> _addManyMethodConcurrentDictionary = new();
    private readonly ConcurrentDictionary<Type, MethodInfo> _deleteMethodConcurrentDictionary = new();
    private readonly ConcurrentDictionary<Type, MethodInfo> _updateMethodConcurrentDictionary = new();
    private readonly ConcurrentDictionary<Type, MethodInfo> _updateManyMethodConcurrentDictionary = new();
    private readonly ConcurrentDictionary<Type, MethodInfo> _deleteManyMethodConcurrentDictionary = new();
    private readonly ConcurrentDictionary<Type, MethodInfo> _getMethodConcurrentDictionary = new();
    private readonly ConcurrentDictionary<Type, object> _tableLockList;
    private readonly INodeConfig _nodeConfig;
    /// <summary>
    /// This is a per-type flag. A type that has no entry counts as not initialized.
    /// </summary>
    private readonly Dictionary<Type, bool> _isInitialized;

    public RepositoryEntityCache(INodeConfig nodeConfig)
    {
        _tableLockList = new ConcurrentDictionary<Type, object>();
        _dataStorage = new DataStorage();
        _nodeConfig = nodeConfig;
        _isInitialized = new Dictionary<Type, bool>();
    }

    public bool IsInitialized<T>() => IsInitialized(typeof(T));

    public bool IsInitialized(Type type)
    {
        // This is false both for a type never passed to SetInitialized and for one explicitly set
        // to false.
        var isSuccess = _isInitialized.TryGetValue(type, out var isInitialized);
        return isSuccess && isInitialized;
    }

    public void SetInitialized(Type type, bool isInitialized)
    {
        // Inserts or overwrites the flag, so repeated calls for the same type are allowed.
        var isSuccess = _isInitialized.TryGetValue(type, out _);
        if (isSuccess)
            _isInitialized[type] = isInitialized;
        else
            _isInitialized.Add(type, isInitialized);
    }

    private object GetTableLock<T>()
    {
        // The lookup and the insert run under one lock, so every caller for a given type receives
        // the same lock object.
        lock (_tableLockListLock)
        {
            if (_tableLockList.TryGetValue(typeof(T), out var lockObject))
                return lockObject;
            lockObject = new object();
            _tableLockList.TryAdd(typeof(T), lockObject);
            return lockObject;
        }    
    }

    public void ResetCache<T>() where T : class, IPersistableObject, ICopyable<T>
    {
        var table = _dataStorage.GetDbSet<T>();
        lock (GetTableLock<T>())
            table.Reset();
    }

    /// <summary>
    /// Unlike Add, this stores copies without calling CacheChildRelation or SyncRelatedCache. The
    /// lock is taken per item, not once for the whole batch.
    /// </summary>
    public void AddToCache<T>(IEnumerable<T> items, bool includeNavigational = true) where T : class, IPersistableObject, ICopyable<T>
    {
        var table = _dataStorage.GetDbSet<T>();
        foreach (var item in items)
        {
            var copy = item.ToImmutable(this, includeNavigational);
            lock (GetTableLock<T>())
                table.Add(copy);
        }
    }

    public void SyncInitialCache<T>(IEnumerable<T> items) where T : class, IPersistableObject, ICopyable<T>
    {
        // The table itself is not written here. Each item's immutable copy only syncs its related
        // caches.
        _dataStorage.GetDbSet<T>();
        foreach (var item in items)
        {
            var copy = item.ToImmutable(this);
            copy.SyncRelatedCache(SyncActionType.Add);
        }
    }

    public void UpdateCache(IList<TransactionItem> transactionItems)
    {
        // On a multi-node configuration the cache is left unchanged by transactions.
        if (!_nodeConfig.SingleNodeOnly) return;
        foreach (var transactionItem in transactionItems)
        {
            // Items whose type has not been marked initialized are skipped.
            if (!IsInitialized(transactionItem.Type)) continue;
            if (transactionItem.IsAdd)
            {
                // The factory ignores its argument and uses transactionItem.Type, which is the
                // same value as the key. The built method is reused for later items of that type.
                var addMethod = _addMethodConcurrentDictionary.GetOrAdd(transactionItem.Type, methodInfo =>
                    GetType().GetMethod("Add")!.MakeGenericMethod(transactionItem.Type));
                addMethod.Invoke(this, new object?[] { transactionItem.Item });
            }
            else if (transactionItem.IsUpdate)
            {
                var updateMethod = _updateMethodConcurrentDictionary.GetOrAdd(transactionItem.Type, methodInfo =>
                    GetType().GetMethod("Update")!.MakeGenericMethod(transactionItem.Type));
                updateMethod.Invoke(this, new object?[] { transactionItem.Item });
            }
            else if (transactionItem.IsDelete)
            {
                var deleteMethod = _deleteMethodConcurrentDictionary.GetOrAdd(transactionItem.Type, methodInfo =>
                    GetType().GetMethod("DeleteByTransactionItem")!.MakeGenericMethod(transactionItem.Type));
                deleteMethod.Invoke(this, new object?[] { transactionItem });
            }
            else if (transactionItem.IsBatchAdd)
            {
                var addManyMethod = _addManyMethodConcurrentDictionary.GetOrAdd(transactionItem.Type, methodInfo =>
                    GetType().GetMethod("AddMany")!.MakeGenericMethod(transactionItem.Type));
                // The Select is lazy. It is evaluated when AddMany calls ToList, and only the
                // final item of each pair is passed.
                addManyMethod.Invoke(this,
                    new object?[] {transactionItem.FinalItemPairs.Values.Select(pair => pair.Item)});
            }
            else if (transactionItem.IsBatchUpdate)
            {
                var updateManyMethod = _updateManyMethodConcurrentDictionary.GetOrAdd(transactionItem.Type, methodInfo =>
                    GetType().GetMethod("UpdateMany")!.MakeGenericMethod(transactionItem.Type));
                updateManyMethod.Invoke(this,
                    new object?[] {transactionItem.FinalItemPairs.Values.Select(pair => pair.Item)});
            }
            else if (transactionItem.IsBatchDelete)
            {
                var deleteManyMethod = _deleteManyMethodConcurrentDictionary.GetOrAdd(transactionItem.Type, methodInfo =>
                    GetType().GetMethod("DeleteMany")!.MakeGenericMethod(transactionItem.Type));
                // Batch deletes pass only the IDs of the final items.
                deleteManyMethod.Invoke(this,
                    new object?[] {transactionItem.FinalItemPairs.Values.Select(pair => pair.Item.ID)});
            }
            else if (!transactionItem.IsCleanRef)
            {
                throw new TransactionException();
            }
        }
    }

    public IQueryable<T> All<T>(params Expression<Func<T, object>>[] forceLoadReferenceProperties) where T : class, IPersistableObject, ICopyable<T>
    {
        // The table is enumerated while its lock is held, and the results are collected into a
        // fresh InMemoryDbSet. Later changes to the table therefore do not alter the enumeration
        // that is already in progress.
        var set = _dataStorage.GetDbSet<T>().AsNoTracking();
        var items = new InMemoryDbSet<T>();
        lock (GetTableLock<T>())
        {
            // Only whether the array is non-empty matters here; the expressions themselves are
            // never applied. A non-empty array yields ToMutable copies, and otherwise
            // GetCopyFromCache copies are returned.
            var isForceLoad = forceLoadReferenceProperties is not null && forceLoadReferenceProperties.Any();
            foreach (var item in set)
            {
                var copyItem = (ICopyable<T>) item;
                items.Add(isForceLoad ? copyItem.ToMutable() : copyItem.GetCopyFromCache());
            }
        }

        return items;
    }

    /// <summary>
    /// The key must be a boxed Guid, or the cast throws InvalidCastException. The result is null
    /// for Guid.Empty or for an unknown ID.
    /// </summary>
    public T Single<T>(object key) where T : class, IPersistableObject, ICopyable<T> => Get<T>((Guid)key)?.GetCopyFromCache();

    public T Single<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>
    {
        var set = _dataStorage.GetDbSet<T>().AsNoTracking();
        T item;
        lock (GetTableLock<T>())
            item = set.SingleOrDefault(expression);
        return item?.GetCopyFromCache();
    }

    public IQueryable<T> Find<T>(Expression<Func<T, bool>> expression, params Expression<Func<T, object>>[] forceLoadReferenceProperties) where T : class, IPersistableObject, ICopyable<T>
    {
        var set = _dataStorage.GetDbSet<T>().AsNoTracking();
        var items = new InMemoryDbSet<T>();
        lock (GetTableLock<T>())
        {
            // For an empty table the method returns an empty set without evaluating the
            // expression.
            if (set is not null && set.Any())
            {
                var isForceLoad = forceLoadReferenceProperties is not null && forceLoadReferenceProperties.Any();
                foreach (var item in set.Where(expression))
                {
                    var copyItem = (ICopyable<T>) item;
                    items.Add(isForceLoad ? copyItem.ToMutable() : copyItem.GetCopyFromCache());
                }
            }
        }

        return items;
    }

    public int GetCount<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>
    {
        var set = _dataStorage.GetDbSet<T>().AsNoTracking();
        // An empty table yields 0, and a null expression counts every item in the table.
        if (set is null || !set.Any())
            return 0;
        lock (GetTableLock<T>())
            return expression is null ? set.Count() : set.Count(expression);
    }

    public void Add<T>(T item) where T : class, IPersistableObject, ICopyable<T>
    {
        var set = _dataStorage.GetDbSet<T>();
        // The order of steps is: record child relations, store an immutable copy, then sync
        // related caches from that copy. The caller's instance is not the one stored.
        item.CacheChildRelation(item, this, SyncActionType.Add, null);
        var copyItem = item.ToImmutable(this);
        lock (GetTableLock<T>())
            set.Add(copyItem);
        copyItem.SyncRelatedCache(SyncActionType.Add);
    }

    /// <summary>
    /// Each item is cast to T, which throws if an item has another type. The list is materialised
    /// before any Add call runs.
    /// </summary>
    public void AddMany<T>(IEnumerable<IPersistableObject> items) where T : class, IPersistableObject, ICopyable<T> => items.Select(item => (T)item).ToList().ForEach(Add);

    /// <summary>
    /// If an entity with the same ID is stored, its relations are updated and its related-cache
    /// entries are removed. Its navigational properties are then copied onto the new item, and the
    /// old copy is removed. When no match is found, this acts as a plain Add. For example, updating
    /// ID X with a changed name replaces the stored X with a fresh immutable copy that keeps X's
    /// navigational data.
    /// </summary>
    public void Update<T>(T item) where T : class, IPersistableObject, ICopyable<T>
    {
        var set = _dataStorage.GetDbSet<T>();
        T target;
        lock (GetTableLock<T>())
            target = set.Find(item.ID);
        if (target is not null)
        {
            item.CacheChildRelation(item, this, SyncActionType.Update, target);
            target.SyncRelatedCache(SyncActionType.Delete);
            item.CopyNavigationalProperties(target);
            lock (GetTableLock<T>())
                _dataStorage.GetDbSet<T>().Remove(target);
        }
        Add(item);
    }

    public void UpdateMany<T>(IEnumerable<IPersistableObject> items) where T : class, IPersistableObject, ICopyable<T> => items.Select(item => (T)item).ToList().ForEach(Update);

    /// <summary>
    /// A non-empty transaction ID takes precedence. When the ID is Guid.Empty, each final item in
    /// FinalItemPairs is deleted by its own ID.
    /// </summary>
    public void DeleteByTransactionItem<T>(TransactionItem transactionItem) where T : class, IPersistableObject, ICopyable<T>
    {
        if (transactionItem.ID != Guid.Empty)
            Delete<T>(transactionItem.ID);
        else
            foreach (var item in transactionItem.FinalItemPairs.Values.Select(pair => pair.Item))
                Delete<T>(item.ID);
    }

    public void Delete<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>
    {
        var set = _dataStorage.GetDbSet<T>();
        T target;
        lock (GetTableLock<T>())
            target = set.Find(id);
        // An unknown ID does nothing. A found entity has its child relations and related caches
        // cleared before it is removed.
        if (target is not null)
        {
            target.CacheChildRelation(target, this, SyncActionType.Delete, null);
            target.SyncRelatedCache(SyncActionType.Delete);
            lock (GetTableLock<T>())
                _dataStorage.GetDbSet<T>().Remove(target);
        }
    }

    /// <summary>
    /// The IDs are materialised first and then deleted one at a time.
    /// </summary>
    public void DeleteMany<T>(IEnumerable<Guid> ids) where T : class, IPersistableObject, ICopyable<T> => ids.ToList().ForEach(Delete<T>);

    public IPersistableObject Get(Guid id, Type type)
    {
        // The cached value is the lookup result for Get with a single Guid parameter.
        // MakeGenericMethod then runs on every call. The "as" cast turns a missing entity into
        // null.
        var getMethod = _getMethodConcurrentDictionary.GetOrAdd(type, methodInfo =>
                GetType().GetMethod("Get", new[] { typeof(Guid) }))
            .MakeGenericMethod(type);
        return getMethod.Invoke(this, new object?[] {id}) as IPersistableObject;
    }

    public T Get<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>
    {
        // Guid.Empty returns null without touching the table.
        if (id == Guid.Empty)
            return null;
        var set = _dataStorage.GetDbSet<T>();
        T item;
        lock (GetTableLock<T>())
            item = set.Find(id);
        return item;
    }

    public List<T> Get<T>(IList<Guid> ids) where T : class, IPersistableObject, ICopyable<T>
    {
        var items = new List<T>();
        foreach (var id in ids)
        {
            // Empty and unknown IDs are skipped, so the result can be shorter than the input. Its
            // order follows the order of the IDs, and a repeated ID yields repeated copies.
            if (id == Guid.Empty)
                continue;
            var job = Get<T>(id);
            if (job is not null)
                items.Add(job.GetCopyFromCache());
        }
        return items;
    }
}
