/*
 * Provides a transactional repository over an Entity Framework 6 context, with reads that check a
 * per-scope cache first and then either a process-wide entity cache or an untracked DbSet query.
 * The data source is the entity cache only in single-node mode, once that type's cache is
 * initialized. Writes are deferred: each Create method wraps a closure into a TransactionItem, and
 * ExecuteMany later runs those closures against the context, builds ChangeInfo records, saves and
 * refreshes both caches. Single inserts and updates reconcile the object graph through the change
 * tracker, while batch operations queue query sets on the context. Generic graph helpers are
 * reached from non-generic code through compiled delegates cached per type.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using EntityFramework.Extensions;

using Garvovex.RulesEngine;
using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;

using Repository.Core.Repository.Database;
using Repository.Core.Repository.Database.Common;
using Repository.Core.Repository.Notification;

using Repository.Core.Exceptions;

using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

using Repository.Localization;

using Autofac;

using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Repository.Core.Validation;

namespace Repository.Core.Repository.Common;

/// <summary>
/// Instance fields are collaborators from the owning lifetime scope; all static dictionaries are
/// shared by every instance and thread, which is why they are ConcurrentDictionary and filled
/// through GetOrAdd.
/// </summary>
internal class EntityTransactionRepository : ITransactionRepository
{
    /// <summary>
    /// Maps an entity's runtime type to the model type used for property classification and for the
    /// Type recorded in ChangeInfo.
    /// </summary>
    private readonly ITypeResolver _typeResolver;

    /// <summary>
    /// Every read and ExecuteMany obtain the context through this delegate rather than a stored
    /// field; the constructor also calls it once to set the command timeout.
    /// </summary>
    private readonly Func<IDatabaseContext> _databaseContextProvider;

    /// <summary>
    /// Reports whether a transaction is open, the state of an item within it, and finds items
    /// already staged in it; reads consult it so uncommitted changes are visible.
    /// </summary>
    private readonly ITransactionUtility _transactionUtility;

    /// <summary>
    /// Shared entity cache; it serves reads only when DataSource picks it, and ExecuteMany locks on
    /// this object while updating it after a save.
    /// </summary>
    private readonly IRepositoryEntityCache _repositoryEntityCache;

    /// <summary>
    /// Supplies SingleNodeOnly, which gates both the entity-cache data source and the post-commit
    /// cache update, and the database command timeout.
    /// </summary>
    private readonly INodeConfig _nodeConfig;
    private readonly IQSLog _log;

    /// <summary>
    /// Per-scope cache of loaded items and of IDs known to exist; reads check it first, and
    /// ExecuteMany refreshes it with every executed item after saving.
    /// </summary>
    private readonly ILifetimeScopeEntityCache _lifetimeScopeEntityCache;
    /// <summary>
    /// Separate performance logger; reads write Debug entries here when the store returns nothing.
    /// </summary>
    private readonly IQSLog _perfLog;
    /// <summary>
    /// Produces the insert and update query sets that AddMany and the pair-based UpdateMany queue
    /// on the context.
    /// </summary>
    private readonly IEntityFrameworkExtendedWrapper _entityFrameworkExtendedWrapper;

    /// <summary>
    /// These parameter expressions are shared by the three delegate builders below; each lambda
    /// passes them to the call and lists them as its own parameters in the same order, with the
    /// repository instance first.
    /// </summary>
    private static readonly ParameterExpression _entityTransactionRepositoryParameter = Expression.Parameter(typeof(EntityTransactionRepository));
    private static readonly ParameterExpression _databaseContextParameter = Expression.Parameter(typeof(IDatabaseContext));
    private static readonly ParameterExpression _dbEntityEntryPersistableObjectParameter = Expression.Parameter(typeof(DbEntityEntry<IPersistableObject>));
    private static readonly ParameterExpression _propertyInfoParameter = Expression.Parameter(typeof(PropertyInfo));
    private static readonly ParameterExpression _persistableObjectParameter = Expression.Parameter(typeof(IPersistableObject));
    private static readonly ParameterExpression _enumerableParameter = Expression.Parameter(typeof(IEnumerable));
    private static readonly ParameterExpression _actionPersistableObjectParameter = Expression.Parameter(typeof(Action<IPersistableObject>));
    private static readonly ParameterExpression _boolParameter = Expression.Parameter(typeof(bool));
    /// <summary>
    /// Looked up by name among non-public instance methods, so renaming ReloadSingleReference,
    /// ReloadMultipleReferences or UpdateMultipleChildren leaves these null and breaks the delegate
    /// builders.
    /// </summary>
    private static readonly MethodInfo _reloadSingleReferenceMethod = typeof(EntityTransactionRepository).GetMethod("ReloadSingleReference", BindingFlags.NonPublic | BindingFlags.Instance);
    private static readonly MethodInfo _reloadMultipleReferencesMethod = typeof(EntityTransactionRepository).GetMethod("ReloadMultipleReferences", BindingFlags.NonPublic | BindingFlags.Instance);
    private static readonly MethodInfo _updateMultipleChildrenMethod = typeof(EntityTransactionRepository).GetMethod("UpdateMultipleChildren", BindingFlags.NonPublic | BindingFlags.Instance);
    /// <summary>
    /// Property classification is computed once per model type and reused by ReloadEntities,
    /// UpdateRefEntitiesFromTransaction and UpdateEntities.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, PropertiesContainer> _propertiesContainers = new ConcurrentDictionary<Type, PropertiesContainer>();

    /// <summary>
    /// Compiled delegates keyed by the referenced or child type, so the generic helper for a type
    /// is closed and compiled only on first use.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IPersistableObject>> _reloadSingleReferencesActionCache = new ConcurrentDictionary<Type, Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IPersistableObject>>();
    private static readonly ConcurrentDictionary<Type, Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IEnumerable, bool>> _reloadMultipleReferencesActionCache = new ConcurrentDictionary<Type, Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IEnumerable, bool>>();
    private static readonly ConcurrentDictionary<Type, Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IEnumerable, Action<IPersistableObject>>> _updateMultipleChildrenActionCache = new ConcurrentDictionary<Type, Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IEnumerable, Action<IPersistableObject>>>();
    /// <summary>
    /// Default Include paths per entity type, used by GetAllFromDatabase; the cached value is the
    /// attribute-filtered query for that type.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, IEnumerable<string>> _joinPropertiesCache = new ConcurrentDictionary<Type, IEnumerable<string>>();
    /// <summary>
    /// Holds SingleFromCacheOrDb closed over each requested type for SingleByType.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, MethodInfo> _singleByTypeCache = new ConcurrentDictionary<Type, MethodInfo>();

    /// <summary>
    /// Names of properties marked Reference or Child, used as Include paths when loading one item
    /// from the database and in InitialLoad.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, IEnumerable<string>> _joinPropertiesForRefChildDictionary = new ConcurrentDictionary<Type, IEnumerable<string>>();

    /// <summary>
    /// Refuses construction in the scope tagged "root", so each instance belongs to a child scope
    /// along with its context and caches. The timeout in whole seconds is applied to the context:
    /// 30.7 seconds becomes 30, and anything under one second, such as 0.5, becomes null so the
    /// context keeps its own default.
    /// </summary>
    public EntityTransactionRepository(ITypeResolver typeResolver, Func<IDatabaseContext> databaseContextProvider, ILifetimeScope containingScope, ITransactionUtility transactionUtility, IRepositoryEntityCache repositoryEntityCache, INodeConfig nodeConfig, IQSLogManager logManager, ILifetimeScopeEntityCache lifetimeScopeEntityCache, IEntityFrameworkExtendedWrapper entityFrameworkExtendedWrapper)
    {
        if (containingScope.Tag.ToString() == "root")
        {
            throw new Exception("EntityTransactionRepository must not be resolved in the root scope");
        }
        _typeResolver = typeResolver;
        _databaseContextProvider = databaseContextProvider;
        _transactionUtility = transactionUtility;
        _repositoryEntityCache = repositoryEntityCache;
        _nodeConfig = nodeConfig;
        _log = logManager.GetLogger(Facility.Repository, GetType());
        var commandTimeout = _nodeConfig.AppConfig.DatabaseCommandTimeout.Value.TotalSeconds;
        _databaseContextProvider().Database.CommandTimeout = commandTimeout >= 1 ? (int) commandTimeout : (int?) null;
        _lifetimeScopeEntityCache = lifetimeScopeEntityCache;
        _perfLog = logManager.GetLogger(Facility.Performance, GetType());
        _entityFrameworkExtendedWrapper = entityFrameworkExtendedWrapper;
    }

    /// <summary>
    /// Picks the entity cache only when the node runs alone and the cache for T is initialized; in
    /// multi-node mode every read goes to Entity Framework whatever the cache holds.
    /// </summary>
    private TransactionDataSource DataSource<T>() where T : class, IPersistableObject, ICopyable<T>
    {
        return _nodeConfig.SingleNodeOnly && _repositoryEntityCache.IsInitialized<T>()
            ? TransactionDataSource.EntityCache
            : TransactionDataSource.EntityFrameWork;
    }

    /// <summary>
    /// Looks in order at the scope cache, then the transaction state, then the data source. Only a
    /// positive store result is remembered as a cached ID, so an ID that is absent is looked up in
    /// the store again on each call.
    /// </summary>
    public bool ExistsById<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>
    {
        var itemExists = _lifetimeScopeEntityCache.ExistsById<T>(id);
        if (_transactionUtility.IsInTransaction)
        {
            var itemState = _transactionUtility.GetItemState<T>(id);
            // A transaction state other than Inconclusive overrides the scope cache: an item deleted
            // earlier in this transaction reports false even when it is cached, and an added one
            // reports true before it is saved.
            itemExists = itemState == TransactionItemState.Inconclusive ? itemExists : itemState == TransactionItemState.Added;
        }
        // A positive answer from the cache or the transaction ends the lookup without touching the
        // store.
        if (itemExists)
        {
            return true;
        }
        // This store check does not see items staged in the transaction; those were handled above.
        itemExists = ExistsInDb<T>(id, DataSource<T>());
        if (itemExists)
        {
            _lifetimeScopeEntityCache.CacheItemId<T>(id);
        }
        else
        {
            _perfLog.Debug($"Exists by ID: read from database. Type: {typeof(T)}, ID: {id} Not Found");
        }

        return itemExists;
    }

    /// <summary>
    /// Checks no transaction state, only the scope cache and the store. On the Entity Framework
    /// path the whole matching item is loaded with its Include paths through SingleOrDefault, so
    /// more than one match throws InvalidOperationException.
    /// </summary>
    public bool Exists<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>
    {
        if (_lifetimeScopeEntityCache.TryGetCachedItem(expression, out T item))
        {
            return true;
        }

        item = GetSingleFromDatabase(expression, DataSource<T>());
        _lifetimeScopeEntityCache.CacheItem(item, true);
        if (item == null)
        {
            _perfLog.Debug($"Exists by expression: read from database. Type: {typeof(T)}, Not Found");
        }

        return item != null;
    }

    /// <summary>
    /// Returns a composed query that has not yet run; callers enumerate or filter it, and the
    /// Include paths from GetJoinProperties are already attached.
    /// </summary>
    public IQueryable<T> All<T>(params Expression<Func<T, object>>[] forceLoadReferenceProperties) where T : class, IPersistableObject, ICopyable<T>
    {
        return GetAllFromDatabase(DataSource<T>(), forceLoadReferenceProperties);
    }

    /// <summary>
    /// Always reads through Entity Framework, whatever DataSource would choose, untracked and with
    /// every Reference and Child property included; a null expression returns all rows.
    /// </summary>
    public IQueryable<T> InitialLoad<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>
    {
        var items = _databaseContextProvider().GetDbSet<T>().AsNoTracking();

        foreach (var property in GetJoinPropertiesForRefChild<T>())
        {
            items = items.Include(property);
        }

        return expression != null ? items.Where(expression) : items;
    }

    /// <summary>
    /// A version staged in the open transaction wins, including pending edits; otherwise the scope
    /// cache and then the store are tried. The key must be a boxed Guid, since both paths cast it
    /// and any other type throws InvalidCastException.
    /// </summary>
    public T Single<T>(object key) where T : class, IPersistableObject, ICopyable<T>
    {
        T item = default(T);
        if (_transactionUtility.IsInTransaction)
        {
            item = _transactionUtility.FindItem<T>((Guid) key);
        }

        return item ?? SingleFromCacheOrDb<T>(key);
    }

    /// <summary>
    /// On a miss the item is loaded from the data source and handed to the scope cache, and
    /// whatever CacheItem returns is used, so the caller receives the instance the cache keeps.
    /// </summary>
    private T SingleFromCacheOrDb<T>(object key) where T : class, IPersistableObject, ICopyable<T>
    {
        if (!_lifetimeScopeEntityCache.TryGetCachedItem((Guid) key, out T item))
        {
            item = GetSingleFromDatabase<T>((Guid) key, DataSource<T>());
            item = _lifetimeScopeEntityCache.CacheItem(item);
        }
        else
        {
            _perfLog.Debug($"Single by ID: read from database. Type: {typeof(T)}, ID: {key} Not Found");
        }

        return item;
    }

    /// <summary>
    /// Lets code that only has a Type call SingleFromCacheOrDb; the closed method is cached per
    /// type and invoked by reflection. Unlike Single&lt;T&gt;(key) it skips the transaction lookup,
    /// and exceptions raised inside arrive wrapped in TargetInvocationException.
    /// </summary>
    public IPersistableObject SingleByType(Type type, object key)
    {
        var methodInfo = _singleByTypeCache.GetOrAdd(type, t => GetType().GetMethod(nameof(SingleFromCacheOrDb), BindingFlags.NonPublic | BindingFlags.Instance)?.MakeGenericMethod(type));
        return methodInfo.Invoke(this, new[] { key }) as IPersistableObject;
    }

    /// <summary>
    /// Same order as Exists by expression: the scope cache first, then one load from the data
    /// source that is cached and returned, possibly null.
    /// </summary>
    public T Single<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>
    {
        if (_lifetimeScopeEntityCache.TryGetCachedItem(expression, out T item))
        {
            return item;
        }

        item = GetSingleFromDatabase<T>(expression, DataSource<T>());
        _lifetimeScopeEntityCache.CacheItem(item);
        if (item == null)
        {
            _perfLog.Debug($"Exists by expression: read from database. Type: {typeof(T)}, Not Found");
        }
        return item;
    }

    /// <summary>
    /// On the cache path the cache handles filtering and forced references itself; on the Entity
    /// Framework path the filter is appended after the Include calls, and the query stays
    /// unexecuted.
    /// </summary>
    public IQueryable<T> Find<T>(Expression<Func<T, bool>> expression, params Expression<Func<T, object>>[] forceLoadReferenceProperties) where T : class, IPersistableObject, ICopyable<T>
    {
        return DataSource<T>() == TransactionDataSource.EntityCache
            ? _repositoryEntityCache.Find(expression, forceLoadReferenceProperties)
            : GetAllFromDatabase<T>(TransactionDataSource.EntityFrameWork, forceLoadReferenceProperties).Where(expression);
    }

    /// <summary>
    /// On the Entity Framework path a null expression counts every row of the set; the count runs
    /// immediately.
    /// </summary>
    public int GetCount<T>(Expression<Func<T, bool>> expression) where T : class, IPersistableObject, ICopyable<T>
    {
        if (DataSource<T>() == TransactionDataSource.EntityCache)
        {
            return _repositoryEntityCache.GetCount(expression);
        }
        var items = _databaseContextProvider().GetDbSet<T>().AsNoTracking();
        return expression != null ? items.Count(expression) : items.Count();
    }

    /// <summary>
    /// Runs one commit: clears stale tracked changes, executes each staged item against the
    /// context, stamps batch queries with commitTime, records the changes, saves, and then
    /// refreshes the caches. The change records must be gathered before SaveChanges, because after
    /// a save the tracked entries are no longer in the Added, Modified or Deleted state.
    /// </summary>
    public IEnumerable<ChangeInfo> ExecuteMany(Dictionary<Tuple<Type, Guid>, TransactionItem> queries, DateTime commitTime)
    {
        var context = _databaseContextProvider();

        var dbContext = context as DatabaseContext;
        if (dbContext != null)
        {
            // Entries left in a changed state, for instance from an earlier failed execute, are
            // detached so the SaveChanges below does not write them. ToArray copies the list first
            // because detaching alters the tracker being enumerated.
            foreach (var entity in dbContext.ChangeTracker.Entries().Where(entity => entity.State != EntityState.Unchanged).ToArray())
            {
                ((IObjectContextAdapter) dbContext).ObjectContext.Detach(entity.Entity);
            }
        }

        var impactSecurityChangeDictionary = new Dictionary<Tuple<Type, Guid>, bool>();
        foreach (var pair in queries)
        {
            TransactionItem transactionItem = pair.Value;
            // Items run in the dictionary's enumeration order; each closure either works on
            // tracked entities or queues a batch query set on the context.
            transactionItem.Execute(context);
            if (transactionItem.Item != null)
            {
                // The security flag is captured per key here because ProcessChanges reads it back
                // by the same (type, ID) key onto the tracked entity.
                impactSecurityChangeDictionary.Add(pair.Key, transactionItem.Item.ImpactSecurityAccess);
            }
        }

        foreach (var entityQuerySet in context.BatchExecutionQuerySets)
        {
            // Only batch query sets with a parameter named ModifiedDate are stamped, and they all
            // receive the same commitTime, so rows written in one commit share one timestamp.
            var timeStampqueryParameter = entityQuerySet.QuerySet.BaseTableQuery.Parameters.FirstOrDefault(parameter => parameter.Name == "ModifiedDate");
            if (timeStampqueryParameter != null)
            {
                timeStampqueryParameter.Value = commitTime;
            }
        }

        // ToList fixes the change records before SaveChanges runs.
        var changeInfos =
            ProcessChanges(context, impactSecurityChangeDictionary, queries.Values.Where(x => x.IsBatch))
                .ToList();

        // If this throws, neither cache below is updated and the exception reaches the caller.
        context.SaveChanges();

        if (_nodeConfig.SingleNodeOnly)
        {
            // The shared cache is updated under a lock on itself so concurrent commits from
            // different scopes do not interleave their updates.
            lock (_repositoryEntityCache)
            {
                _repositoryEntityCache.UpdateCache(queries.Values.ToList());
            }
        }

        // The scope cache is refreshed in every mode, not only in single-node mode.
        _lifetimeScopeEntityCache.UpdateCache(queries.Values);

        return changeInfos;
    }

    /// <summary>
    /// Builds change records from two sources: tracked entries that are Added, Modified or Deleted,
    /// and batch items whose type ModelRegistry marks for notification. Tracked records carry
    /// stringified original and current values; batch records are built from the item pairs each
    /// TransactionItem kept.
    /// </summary>
    private IEnumerable<ChangeInfo> ProcessChanges(IDatabaseContext context, Dictionary<Tuple<Type, Guid>, bool> impactSecurityChangeDictionary, IEnumerable<TransactionItem> batchItems)
    {
        var entities = ((DatabaseContext) context).ChangeTracker.Entries();
        var changeInfos = new List<ChangeInfo>();
        foreach (var dbEntityEntry in entities)
        {
            var entityState = dbEntityEntry.State;
            if (entityState != EntityState.Added && entityState != EntityState.Modified && entityState != EntityState.Deleted)
            {
                continue;
            }
            // If the resolved type does not implement IRepositoryObject, its base type is tried
            // once; when that also fails the entry is logged and left out of the records.
            var type = _typeResolver.GetType(dbEntityEntry.Entity.GetType());
            if (!typeof(IRepositoryObject).IsAssignableFrom(type))
            {
                if (type.BaseType != null)
                {
                    type = type.BaseType;
                    if (!typeof(IRepositoryObject).IsAssignableFrom(type))
                    {
                        _log.Error($"Unable to process changes due to invalid entity type: {type.Name} for entity {dbEntityEntry.Entity}");
                        continue;
                    }
                }
            }

            var originalValues = new Dictionary<string, string>();
            var currentValues = new Dictionary<string, string>();

            // An added entity has no original values and a deleted one has no current values, so
            // those dictionaries stay empty; for example an insert yields only current values.
            if (entityState != EntityState.Added)
            {
                originalValues.AddRange(DbPropertyValuesToDictionary(dbEntityEntry.OriginalValues));
            }
            if (entityState != EntityState.Deleted)
            {
                currentValues.AddRange(DbPropertyValuesToDictionary(dbEntityEntry.CurrentValues));
            }

            var resource = (IPersistableObject) dbEntityEntry.Entity;
            // When the key is missing, TryGetValue leaves the flag false, so such entities are
            // recorded with ImpactSecurityAccess false.
            impactSecurityChangeDictionary.TryGetValue(new Tuple<Type, Guid>(type, resource.ID), out bool impactSecurityAccess);
            resource.ImpactSecurityAccess = impactSecurityAccess;
            var changeType = entityState == EntityState.Added ? ChangeType.Add : entityState == EntityState.Modified ? ChangeType.Update : ChangeType.Delete;
            changeInfos.Add(new ChangeInfo(changeType, type, resource, originalValues, currentValues));
        }

        foreach (var transactionItem in batchItems.Where(transactionItem => ModelRegistry.ChangeToBeNotified(transactionItem.Type)))
        {
            foreach (var persistableObjectPair in transactionItem.FinalItemPairs.Values)
            {
                // A batch item that is neither a batch add nor a batch update is treated as a
                // delete, which gets two empty value dictionaries.
                var changeType = transactionItem.IsBatchAdd ? ChangeType.Add : transactionItem.IsBatchUpdate ? ChangeType.Update : ChangeType.Delete;
                var originalValues = new Dictionary<string, string>();
                var currentValues = new Dictionary<string, string>();

                if (changeType == ChangeType.Add)
                {
                    currentValues.AddRange(persistableObjectPair.Item.GetPropertyValues());
                }
                else if (changeType == ChangeType.Update)
                {
                    // Property-based batch updates never load old values, so each changed property
                    // is recorded with an empty original and the new value as text; setting Name
                    // to "B" gives original "" and current "B". A property listed twice makes Add
                    // throw ArgumentException.
                    if (transactionItem.PropertyChanges != null)
                    {
                        foreach (var change in transactionItem.PropertyChanges)
                        {
                            originalValues.Add(change.Property.Name, string.Empty);
                            currentValues.Add(change.Property.Name, change.ChangeToValue?.ToString() ?? string.Empty);
                        }
                    }
                    else
                    {
                        // Without property changes the record compares full snapshots of the new
                        // item and the persisted item in the pair.
                        currentValues.AddRange(persistableObjectPair.Item.GetPropertyValues());
                        originalValues.AddRange(persistableObjectPair.PersistedItem.GetPropertyValues());
                    }
                }
                changeInfos.Add(new ChangeInfo(changeType, transactionItem.Type, persistableObjectPair.Item, originalValues, currentValues));
            }
        }
        return changeInfos;
    }

    /// <summary>
    /// Keys are the entry's property names; values are ToString results, with null kept as null
    /// rather than an empty string.
    /// </summary>
    private static Dictionary<string, string> DbPropertyValuesToDictionary(DbPropertyValues values)
    {
        return values.PropertyNames.ToDictionary(propertyName => propertyName, propertyName => values[propertyName]?.ToString());
    }

    /// <summary>
    /// Nothing touches the context here; the closure runs only when ExecuteMany executes the item.
    /// </summary>
    public TransactionItem CreateInsertItem<T>(T item, Action<IPersistableObject> itemAction, bool ignoreRefs) where T : class, IPersistableObject, ICopyable<T>
    {
        return new TransactionItem(typeof(T), TransactionOperation.Insert, (context, metaData) => Add(context, item, itemAction, ignoreRefs), item);
    }

    public TransactionItem CreateInsertManyItems<T>(IEnumerable<T> items, Action<IPersistableObject> itemAction, bool ignoreRefs) where T : class, IPersistableObject, ICopyable<T>
    {
        // items.ToList runs when the closure executes, so a lazy sequence is evaluated at commit
        // time rather than now.
        return new TransactionItem(typeof(T), TransactionOperation.BatchInsert, (context, metadata) => AddMany(context, items.ToList(), itemAction), items);
    }

    public TransactionItem CreateUpdateItem<T>(T item, T persistedItem, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        return new TransactionItem(typeof(T), TransactionOperation.Update,
            (context, metaData) => Update(context, item, itemAction), item);
    }

    public TransactionItem CreateUpdateManyItems<T>(IEnumerable<PersistableObjectPair<T>> itemPairs, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        // Only the Item of each pair is passed on; UpdateMany finds the persisted copy again from
        // the context.
        return new TransactionItem(typeof(T), TransactionOperation.BatchUpdate,
            (context, metaData) => UpdateMany(context, itemPairs.Select(pair => pair.Item), itemAction), itemPairs.Select(pair => pair.Item));
    }

    public TransactionItem CreateUpdateManyItems<T>(IEnumerable<T> items,
        Action<IPersistableObject> itemAction, List<PropertyChange> propertyChanges, Action<Type, List<PropertyChange>> batchAction,
        bool cleanRef)
        where T : class, IPersistableObject, ICopyable<T>
    {
        // cleanRef only changes the operation kind recorded on the TransactionItem; both kinds run
        // the same property-based UpdateMany.
        return new TransactionItem(typeof(T), cleanRef ? TransactionOperation.CleanRef : TransactionOperation.BatchUpdate,
            (context, metaData) => UpdateMany(context, items, itemAction, propertyChanges, batchAction), propertyChanges, items);
    }

    public TransactionItem CreateDeleteItem<T>(T item, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        // A single delete is staged as a batch delete of a one-element array.
        return new TransactionItem(typeof(T), TransactionOperation.BatchDelete,
            (context, metaData) => DeleteMany(context, new[] { item }, itemAction), item);
    }

    public TransactionItem CreateDeleteItem<T>(Guid itemId, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        return new TransactionItem(typeof(T), TransactionOperation.BatchDelete,
            (context, metaData) => DeleteMany<T>(context, new[] { itemId }, itemAction), itemId);
    }

    public TransactionItem CreateDeleteManyItems<T>(IEnumerable<T> items, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        return new TransactionItem(typeof(T), TransactionOperation.BatchDelete,
            (context, metaData) => DeleteMany(context, items, itemAction), items);
    }

    public TransactionItem CreateDeleteManyItems<T>(Expression<Func<T, bool>> expression, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        return new TransactionItem(typeof(T), TransactionOperation.BatchDelete,
            (context, metaData) => DeleteMany(context, expression, itemAction), expression);
    }

    public TransactionItem CreateDeleteManyItems<T>(IEnumerable<Guid> itemIds, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        return new TransactionItem(typeof(T), TransactionOperation.BatchDelete,
            (context, metaData) => DeleteMany<T>(context, itemIds, itemAction), Guid.Empty);
    }

    /// <summary>
    /// Despite the name, this reads the entity cache when that source is given; the default and
    /// forced Include paths are added in either case.
    /// </summary>
    private IQueryable<T> GetAllFromDatabase<T>(TransactionDataSource dataSource, params Expression<Func<T, object>>[] forceLoadReferenceProperties) where T : class, IPersistableObject, ICopyable<T>
    {
        IQueryable<T> items;
        if (dataSource == TransactionDataSource.EntityCache)
        {
            items = _repositoryEntityCache.All(forceLoadReferenceProperties);
        }
        else
        {
            items = _databaseContextProvider().GetDbSet<T>().AsNoTracking();
        }

        // Chains one Include per path, starting from the base query.
        items = GetJoinProperties(forceLoadReferenceProperties).Aggregate(items, (currentItems, join) => currentItems.Include(join));

        return items;
    }

    /// <summary>
    /// Public entry point that picks the data source itself, then loads by ID the same way as the
    /// private overload.
    /// </summary>
    public T GetSingleFromDatabase<T>(Guid id) where T : class, IPersistableObject, ICopyable<T>
    {
        T item;
        var dataSource = DataSource<T>();
        if (dataSource == TransactionDataSource.EntityCache)
        {
            item = _repositoryEntityCache.Single<T>(id);
        }
        else
        {
            item = GetSingleFromDatabase<T>(x => x.ID == id, dataSource);
        }
        return item;
    }

    private T GetSingleFromDatabase<T>(Guid id, TransactionDataSource dataSource) where T : class, IPersistableObject, ICopyable<T>
    {
        T item;
        if (dataSource == TransactionDataSource.EntityCache)
        {
            item = _repositoryEntityCache.Single<T>(id);
        }
        else
        {
            item = GetSingleFromDatabase<T>(x => x.ID == id, dataSource);
        }
        return item;
    }

    /// <summary>
    /// On the Entity Framework path this issues an Any query rather than loading the entity.
    /// </summary>
    private bool ExistsInDb<T>(Guid id, TransactionDataSource dataSource) where T : class, IPersistableObject, ICopyable<T>
    {
        if (dataSource == TransactionDataSource.EntityCache)
        {
            return _repositoryEntityCache.Single<T>(id) != null;
        }
        else
        {
            return GetAllFromDatabase<T>(dataSource).Any(x => x.ID == id);
        }
    }

    /// <summary>
    /// On the Entity Framework path both the default join paths and every Reference and Child
    /// property are included, so the item comes back with its related objects loaded.
    /// </summary>
    private T GetSingleFromDatabase<T>(Expression<Func<T, bool>> expression, TransactionDataSource dataSource) where T : class, IPersistableObject, ICopyable<T>
    {
        T item;
        if (dataSource == TransactionDataSource.EntityCache)
        {
            item = _repositoryEntityCache.Single(expression);
        }
        else
        {
            var items = GetAllFromDatabase<T>(dataSource);
            items = GetJoinPropertiesForRefChild<T>().Aggregate(items, (currentItems, join) => currentItems.Include(join));
            item = items.SingleOrDefault(expression);
        }

        return item;
    }

    /// <summary>
    /// itemAction runs first so it can prepare the item before its graph is attached. Unless
    /// ignoreRefs is set, ReloadEntities swaps referenced objects for tracked or staged instances,
    /// which keeps DbSet.Add from inserting them as new rows.
    /// </summary>
    private IEnumerable<PersistableObjectPair> Add<T>(IDatabaseContext context, T item, Action<IPersistableObject> itemAction, bool ignoreRefs = false) where T : class, IPersistableObject, ICopyable<T>
    {
        itemAction(item);

        if (!ignoreRefs)
        {
            ReloadEntities(context, item);
        }

        // The array is built right away, so DbSet.Add runs now; only the wrapping in a pair, which
        // has no persisted item, is deferred.
        return new[] { context.GetDbSet<T>().Add(item) }.Select(x => new PersistableObjectPair(x));
    }

    /// <summary>
    /// Nothing is tracked for batch inserts: references are pointed at staged instances where the
    /// transaction has them, and an insert query set covering the whole list is queued on the
    /// context.
    /// </summary>
    private IEnumerable<PersistableObjectPair> AddMany<T>(IDatabaseContext context, List<T> items, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        items.ForEach(itemAction);

        UpdateRefEntitiesFromTransaction(items.Select(item => (IPersistableObject) item).ToList());

        context.BatchExecutionQuerySets.Add(new EntityQuerySet(items, _entityFrameworkExtendedWrapper.GetInsertQuerySet<T>(context)));

        return items.Select(item => new PersistableObjectPair(item));
    }

    /// <summary>
    /// Find returns the tracked copy, loading it if needed; a missing ID throws
    /// EntityNotFoundException before itemAction runs. UpdateEntities copies the new state and
    /// graph onto that copy, and DetectChanges makes the tracker register navigation changes made
    /// on it.
    /// </summary>
    private IEnumerable<PersistableObjectPair> Update<T>(IDatabaseContext context, T item, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        var dbItem = context.GetDbSet<T>().Find(item.ID);
        if (dbItem == null)
        {
            throw new EntityNotFoundException();
        }
        itemAction(item);

        UpdateEntities(context, dbItem, item, itemAction);
        ((DatabaseContext) context).ChangeTracker.DetectChanges();

        // The pair holds the tracked copy on both sides.
        return new[] { dbItem }.Select(x => new PersistableObjectPair(x, x));
    }

    /// <summary>
    /// Each item must exist, else EntityNotFoundException stops the whole batch before any query is
    /// queued. Pairs keep the new item and its loaded copy, and one update query set covers them
    /// all.
    /// </summary>
    private IEnumerable<PersistableObjectPair> UpdateMany<T>(IDatabaseContext context, IEnumerable<T> items, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        var itemPairs = new List<PersistableObjectPair>();
        foreach (var item in items)
        {
            var dbItem = context.GetDbSet<T>().Find(item.ID);
            if (dbItem == null)
            {
                throw new EntityNotFoundException();
            }
            itemAction(item);
            itemPairs.Add(new PersistableObjectPair(item, dbItem));
        }

        UpdateRefEntitiesFromTransaction(items.Select(item => (IPersistableObject) item).ToList());
        context.BatchExecutionQuerySets.Add(new EntityQuerySet(itemPairs.Select(pair => new PersistableObjectPair(pair.Item, pair.PersistedItem)).ToList(), _entityFrameworkExtendedWrapper.GetUpdateQuerySet<T>(context)));

        return itemPairs;
    }

    /// <summary>
    /// Applies the same property changes to every item with no existence check. batchAction runs
    /// once before queuing, then one update query set is queued per ID chunk; 12,000 IDs give three
    /// query sets over 5,000, 5,000 and 2,000 IDs, each carrying the full item list.
    /// </summary>
    private IEnumerable<PersistableObjectPair> UpdateMany<T>(IDatabaseContext context, IEnumerable<T> items, Action<IPersistableObject> itemAction, List<PropertyChange> propertyChanges, Action<Type, List<PropertyChange>> batchAction) where T : class, IPersistableObject, ICopyable<T>
    {
        items.ToList().ForEach(itemAction);

        var ids = SplitIdList(items.Select(x => x.ID).ToList());
        batchAction(typeof(T), propertyChanges);
        foreach (var subIds in ids)
        {
            context.BatchExecutionQuerySets.Add(new EntityQuerySet(items, context.GetDbSet<T>().Where(item => subIds.Contains(item.ID)).GetUpdateQuerySet(propertyChanges)));
        }

        return items.Select(item => new PersistableObjectPair(item));
    }

    /// <summary>
    /// An empty input returns at once, queuing nothing and calling itemAction on nothing. Otherwise
    /// itemAction runs on every item and one delete query set is queued per chunk of up to 5,000
    /// IDs.
    /// </summary>
    private IEnumerable<PersistableObjectPair> DeleteMany<T>(IDatabaseContext context, IEnumerable<T> items, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        if (!items.Any())
        {
            return items.Select(item => new PersistableObjectPair(item, null));
        }
        var dbItems = context.GetDbSet<T>();
        var ids = SplitIdList(items.ToList().Select(item => item.ID).ToList());

        List<T> listItems = items.ToList();
        listItems.ForEach(itemAction);

        foreach (var subIds in ids)
        {
            context.BatchExecutionQuerySets.Add(new EntityQuerySet(listItems, dbItems.Where(item => subIds.Contains(item.ID)).GetDeleteQuerySet()));
        }

        return listItems.Select(item => new PersistableObjectPair(item));
    }

    /// <summary>
    /// Splits IDs into consecutive chunks of at most nSize; 10,001 IDs with the default give 5,000,
    /// 5,000 and 1, and an empty list gives no chunks. nSize must be above zero, since with zero
    /// and a non-empty list the loop never advances.
    /// </summary>
    List<List<Guid>> SplitIdList(List<Guid> ids, int nSize = 5000)
    {
        List<List<Guid>> list = new List<List<Guid>>();

        for (int i = 0; i < ids.Count; i += nSize)
        {
            list.Add(ids.GetRange(i, Math.Min(nSize, ids.Count - i)));
        }

        return list;
    }

    /// <summary>
    /// The matching entities are loaded into memory first, so itemAction sees each real entity
    /// before the delete query is queued by ID.
    /// </summary>
    private IEnumerable<PersistableObjectPair> DeleteMany<T>(IDatabaseContext context, Expression<Func<T, bool>> expression, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        var dbItems = context.GetDbSet<T>().Where(expression).ToList();
        return DeleteMany(context, dbItems, itemAction);
    }

    /// <summary>
    /// IDs with no matching row are dropped here, so itemAction and the result cover only the
    /// entities that were found.
    /// </summary>
    private IEnumerable<PersistableObjectPair> DeleteMany<T>(IDatabaseContext context, IEnumerable<Guid> itemIds, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        var items = context.GetDbSet<T>().Where(x => itemIds.Contains(x.ID)).ToList();
        return DeleteMany(context, items, itemAction);
    }

    /// <summary>
    /// The first call for a type builds its classification; later calls reuse it.
    /// </summary>
    private static PropertiesContainer GetPropertiesContainer(Type itemType)
    {
        return _propertiesContainers.GetOrAdd(itemType, type => new PropertiesContainer(type));
    }

    /// <summary>
    /// This method is constantly executed across entity types and will add significant overhead if a MethodInfo is created every time
    /// this method is executed, so it is explicitly cached here.
    /// </summary>
    private static Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IPersistableObject> GetReloadSingleReferencesAction(Type referenceType)
    {
        // Builds a lambda equal to (repo, ctx, entry, prop, item) =>
        // repo.ReloadSingleReference<type>(ctx, entry, prop, item) and compiles it; the same
        // parameter objects appear in the call and the lambda's parameter list, which is what
        // binds them.
        return _reloadSingleReferencesActionCache.GetOrAdd(referenceType, type => Expression.Lambda<Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IPersistableObject>>(Expression.Call(_entityTransactionRepositoryParameter, _reloadSingleReferenceMethod.MakeGenericMethod(type), _databaseContextParameter, _dbEntityEntryPersistableObjectParameter, _propertyInfoParameter, _persistableObjectParameter), _entityTransactionRepositoryParameter, _databaseContextParameter, _dbEntityEntryPersistableObjectParameter, _propertyInfoParameter, _persistableObjectParameter).Compile());
    }

    /// <summary>
    /// This method is constantly executed across entity types and will add significant overhead if a MethodInfo is created every time
    /// this method is executed, so it cached here.
    /// </summary>
    private static Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IEnumerable, bool> GetReloadMultipleReferencesAction(Type referenceType)
    {
        // The lambda forwards the enumerable and the bool to ReloadMultipleReferences<type>; the
        // bool selects add mode.
        return _reloadMultipleReferencesActionCache.GetOrAdd(referenceType, type => Expression.Lambda<Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IEnumerable, bool>>(Expression.Call(_entityTransactionRepositoryParameter, _reloadMultipleReferencesMethod.MakeGenericMethod(type), _databaseContextParameter, _dbEntityEntryPersistableObjectParameter, _propertyInfoParameter, _enumerableParameter, _boolParameter), _entityTransactionRepositoryParameter, _databaseContextParameter, _dbEntityEntryPersistableObjectParameter, _propertyInfoParameter, _enumerableParameter, _boolParameter).Compile());
    }

    /// <summary>
    /// This method is constantly executed across entity types and will add significant overhead if a MethodInfo is created every time
    /// this method is executed, so it cached here.
    /// </summary>
    private static Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IEnumerable, Action<IPersistableObject>> GetUpdateMultipleChildrenAction(Type childType)
    {
        // The lambda forwards the child collection and the item action to
        // UpdateMultipleChildren<type>.
        return _updateMultipleChildrenActionCache.GetOrAdd(childType, type => Expression.Lambda<Action<EntityTransactionRepository, IDatabaseContext, DbEntityEntry<IPersistableObject>, PropertyInfo, IEnumerable, Action<IPersistableObject>>>(Expression.Call(_entityTransactionRepositoryParameter, _updateMultipleChildrenMethod.MakeGenericMethod(type), _databaseContextParameter, _dbEntityEntryPersistableObjectParameter, _propertyInfoParameter, _enumerableParameter, _actionPersistableObjectParameter), _entityTransactionRepositoryParameter, _databaseContextParameter, _dbEntityEntryPersistableObjectParameter, _propertyInfoParameter, _enumerableParameter, _actionPersistableObjectParameter).Compile());
    }

    /// <summary>
    /// Prepares a new item's graph for insertion: child objects and child list members are
    /// processed first and recursively, then every reference property is pointed at a tracked or
    /// staged instance, with reference lists rebuilt in add mode.
    /// </summary>
    private void ReloadEntities(IDatabaseContext context, IPersistableObject item)
    {
        var itemEntry = context.Entry(item);

        var propertiesContainer = GetPropertiesContainer(_typeResolver.GetType(item.GetType()));

        foreach (var child in propertiesContainer.ChildSingleProperties.Select(childSingleProperty => (IPersistableObject) itemEntry.Reference(childSingleProperty.Name).CurrentValue).Where(childItem => childItem != null))
        {
            ReloadEntities(context, child);
        }

        foreach (var child in propertiesContainer.ChildListProperties.Select(childListProperty => (IList) itemEntry.Collection(childListProperty.Name).CurrentValue).Where(collection => collection.Count > 0).SelectMany(collection => collection.Cast<IPersistableObject>()))
        {
            ReloadEntities(context, child);
        }

        foreach (var referenceSingleProperty in propertiesContainer.ReferenceSingleProperties)
        {
            var referenceSingleItem = (IPersistableObject) itemEntry.Reference(referenceSingleProperty.Name).CurrentValue;
            GetReloadSingleReferencesAction(referenceSingleProperty.PropertyType).Invoke(this, context, itemEntry, referenceSingleProperty, referenceSingleItem);
        }

        foreach (var referenceListProperty in propertiesContainer.ReferenceListProperties)
        {
            // The element type is read as the first generic argument, so reference list properties
            // must be generic collections.
            var referenceType = referenceListProperty.PropertyType.GetGenericArguments()[0];
            var referenceListItems = (IEnumerable) itemEntry.Collection(referenceListProperty.Name).CurrentValue;
            GetReloadMultipleReferencesAction(referenceType).Invoke(this, context, itemEntry, referenceListProperty, referenceListItems, true);
        }
    }

    /// <summary>
    /// Batch counterpart of reference reloading: the first item's type decides the property
    /// classification for the whole list. References found in the transaction are replaced with the
    /// staged instance, and those not found are left as they are.
    /// </summary>
    private void UpdateRefEntitiesFromTransaction(List<IPersistableObject> items)
    {
        if (!items.Any())
        {
            return;
        }

        var propertiesContainer = GetPropertiesContainer(_typeResolver.GetType(items.First().GetType()));

        foreach (var referenceSingleProperty in propertiesContainer.ReferenceSingleProperties)
        {
            foreach (var item in items)
            {
                var referenceSingleItem = (IPersistableObject) referenceSingleProperty.GetValue(item);
                if (referenceSingleItem != null)
                {
                    var referencedItem = _transactionUtility.FindItemByType(referenceSingleProperty.PropertyType, referenceSingleItem.ID);
                    if (referencedItem != null)
                    {
                        referenceSingleProperty.SetValue(item, referencedItem);
                    }
                }
            }
        }

        foreach (var referenceListProperty in propertiesContainer.ReferenceListProperties)
        {
            var referenceType = referenceListProperty.PropertyType.GetGenericArguments()[0];
            foreach (var item in items)
            {
                var referenceListItems = (IList) referenceListProperty.GetValue(item);
                if (referenceListItems != null && referenceListItems.Count > 0)
                {
                    // List entries are replaced in place by index, and the list is then assigned
                    // back to the property.
                    for (var i = 0; i < referenceListItems.Count; i++)
                    {
                        var referencedItem = (IPersistableObject) referenceListItems[i];
                        var referencedItemInTransaction = _transactionUtility.FindItemByType(referenceType, referencedItem.ID);
                        if (referencedItemInTransaction != null)
                        {
                            referenceListItems[i] = referencedItemInTransaction;
                        }
                    }
                    referenceListProperty.SetValue(item, referenceListItems);
                }
            }
        }
    }

    /// <summary>
    /// Copies the incoming item's values onto the tracked copy and marks it Modified, then
    /// reconciles the graph: single children by presence on each side, child lists through
    /// UpdateMultipleChildren, and references by diffing against the tracked copy.
    /// </summary>
    private void UpdateEntities(IDatabaseContext context, IPersistableObject dbItem, IPersistableObject item, Action<IPersistableObject> itemAction)
    {
        var dbItemEntry = context.Entry(dbItem);

        dbItemEntry.CurrentValues.SetValues(item);
        dbItemEntry.State = EntityState.Modified;

        var itemEntry = context.Entry(item);

        var propertiesContainer = GetPropertiesContainer(_typeResolver.GetType(item.GetType()));

        foreach (var childSingleProperty in propertiesContainer.ChildSingleProperties)
        {
            var dbChildSingleItem = (IPersistableObject) dbItemEntry.Reference(childSingleProperty.Name).CurrentValue;
            var childSingleItem = (IPersistableObject) itemEntry.Reference(childSingleProperty.Name).CurrentValue;

            // A child present on only one side is deleted or added; a pair is updated recursively.
            if (dbChildSingleItem == null || childSingleItem == null)
            {
                if (dbChildSingleItem != null)
                {
                    // A child that is gone from the incoming item is marked for deletion.
                    context.Entry(dbChildSingleItem).State = EntityState.Deleted;
                }
                else if (childSingleItem != null)
                {
                    // A new child is prepared like an insert and then attached to the tracked
                    // parent.
                    itemAction(childSingleItem);
                    ReloadEntities(context, childSingleItem);
                    dbItemEntry.Reference(childSingleProperty.Name).CurrentValue = childSingleItem;
                }
                continue;
            }
            UpdateEntities(context, dbChildSingleItem, childSingleItem, itemAction);
        }

        foreach (var childListProperty in propertiesContainer.ChildListProperties)
        {
            var childType = childListProperty.PropertyType.GetGenericArguments()[0];
            var childEnumerable = (IEnumerable) itemEntry.Collection(childListProperty.Name).CurrentValue;

            GetUpdateMultipleChildrenAction(childType).Invoke(this, context, dbItemEntry, childListProperty, childEnumerable, itemAction);
        }

        foreach (var referenceSingleProperty in propertiesContainer.ReferenceSingleProperties)
        {
            var referenceSingleItem = (IPersistableObject) itemEntry.Reference(referenceSingleProperty.Name).CurrentValue;
            GetReloadSingleReferencesAction(referenceSingleProperty.PropertyType).Invoke(this, context, dbItemEntry, referenceSingleProperty, referenceSingleItem);
        }

        foreach (var referenceListProperty in propertiesContainer.ReferenceListProperties)
        {
            var referenceType = referenceListProperty.PropertyType.GetGenericArguments()[0];
            var referenceListItems = (IEnumerable) itemEntry.Collection(referenceListProperty.Name).CurrentValue;

            GetReloadMultipleReferencesAction(referenceType).Invoke(this, context, dbItemEntry, referenceListProperty, referenceListItems, false);
        }
    }

    /// <summary>
    /// Matches tracked and incoming children by ID with a full outer join. Tracked-only children
    /// are deleted and removed from the list, incoming-only children that the set cannot find are
    /// added, and matched pairs are updated recursively. For tracked {1,2} and incoming {2,3},
    /// child 1 is deleted, 3 is added and 2 is updated.
    /// </summary>
    private void UpdateMultipleChildren<T>(IDatabaseContext context, DbEntityEntry<IPersistableObject> sourceItemEntry, PropertyInfo childListProperty, IEnumerable childItems, Action<IPersistableObject> itemAction) where T : class, IPersistableObject, ICopyable<T>
    {
        var dbChildItems = (IList<T>) sourceItemEntry.Collection(childListProperty.Name).CurrentValue;
        var joinedChildItems = dbChildItems.FullOuterJoin(childItems.Cast<T>(), x => x.ID, y => y.ID).ToList();
        // The join result was materialized with ToList, so removing from dbChildItems during this
        // loop does not disturb it.
        foreach (var deletedItem in joinedChildItems.Where(x => x.Right == null).Select(x => x.Left))
        {
            context.Entry(deletedItem).State = EntityState.Deleted;
            dbChildItems.Remove(deletedItem);
        }

        foreach (var addedItem in joinedChildItems.Where(x => x.Left == null).Select(x => x.Right).Where(addedItem => context.GetDbSet<T>().Find(addedItem.ID) == null))
        {
            Add(context, addedItem, itemAction);
            dbChildItems.Add(addedItem);
        }

        foreach (var existingItemPairs in joinedChildItems.Where(x => x.Left != null && x.Right != null))
        {
            UpdateEntities(context, existingItemPairs.Left, existingItemPairs.Right, itemAction);
        }
    }

    /// <summary>
    /// A null referenced item clears the navigation; otherwise the tracked or staged instance is
    /// assigned, or ValidationFailedException is thrown.
    /// </summary>
    private void ReloadSingleReference<T>(IDatabaseContext context, DbEntityEntry<IPersistableObject> sourceItemEntry, PropertyInfo referenceSingleProperty, IPersistableObject referencedItem) where T : class, IPersistableObject, ICopyable<T>
    {
        sourceItemEntry.Reference(referenceSingleProperty.Name).CurrentValue = GetFromDbSetOrTransaction(context, context.GetDbSet<T>(), referencedItem, sourceItemEntry.Entity, referenceSingleProperty.Name);
    }

    /// <summary>
    /// In add mode the whole collection is replaced by resolved instances. Otherwise it is diffed
    /// by ID: with stored {A,B} and incoming {B,C}, A is removed and C is resolved and added while
    /// B is kept.
    /// </summary>
    private void ReloadMultipleReferences<T>(IDatabaseContext context, DbEntityEntry<IPersistableObject> sourceItemEntry, PropertyInfo referenceListProperty, IEnumerable referencedItems, bool isAdd) where T : class, IPersistableObject, ICopyable<T>
    {
        var dbSet = context.GetDbSet<T>();
        var sourceItem = sourceItemEntry.Entity;
        var referencePropertyName = referenceListProperty.Name;
        if (isAdd)
        {
            var itemsFromDb = referencedItems
                .Cast<T>()
                .Select(referencedItem => GetFromDbSetOrTransaction(context, dbSet, referencedItem, sourceItem, referencePropertyName))
                .Where(dbReferencedItem => dbReferencedItem != null)
                .ToList();
            sourceItemEntry.Collection(referenceListProperty.Name).CurrentValue = itemsFromDb;
        }
        else
        {
            var castedReferencedItems = referencedItems.Cast<T>().ToList();
            var dbReferencedItems = (IList<T>) sourceItemEntry.Collection(referenceListProperty.Name).CurrentValue;
            var removedItems = dbReferencedItems.Where(x => castedReferencedItems.All(y => y.ID != x.ID)).ToList();
            var addedItems = castedReferencedItems.Where(x => dbReferencedItems.All(y => y.ID != x.ID)).ToList();
            foreach (var removedItem in removedItems)
            {
                dbReferencedItems.Remove(removedItem);
            }
            dbReferencedItems.AddRange(addedItems.Select(addedItem => GetFromDbSetOrTransaction(context, dbSet, addedItem, sourceItem, referencePropertyName)));
        }
    }

    /// <summary>
    /// Tries the DbSet first, which includes already-tracked entities, then the transaction. When
    /// neither has the ID, a ValidationFailedException names the source item and property; the
    /// source item must implement ISchemaPathObject for that cast.
    /// </summary>
    private T GetFromDbSetOrTransaction<T>(IDatabaseContext context, IDbSet<T> dbSet, IPersistableObject referencedItem, IPersistableObject sourceItem, string referencePropertyName)
        where T : class, IPersistableObject, ICopyable<T>
    {
        if (referencedItem == null)
        {
            return null;
        }
        var dbReferencedItem = dbSet.Find(referencedItem.ID) ?? GetFromTransaction<T>(referencedItem.ID, context);
        // A null is therefore returned only for a null input, so the null filter in add mode drops
        // only null list entries.
        return dbReferencedItem ?? throw new ValidationFailedException(new BrokenRule((ISchemaPathObject) sourceItem, referencePropertyName, new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, referencePropertyName)));
    }

    [SuppressMessage("ReSharper", "FormatStringProblem")]
    private T GetFromTransaction<T>(Guid id, IDatabaseContext context) where T : class, IPersistableObject, ICopyable<T>
    {
        // A staged item is prepared with ReloadEntities so its own references become tracked
        // before it is attached as a reference.
        var referencedItem = _transactionUtility.FindItems<T>(database => database.ID == id).FirstOrDefault();
        if (referencedItem != null)
        {
            ReloadEntities(context, referencedItem);
        }

        return referencedItem;
    }

    /// <summary>
    /// Forced names are unioned with the defaults, but only names of properties carrying
    /// ReferenceAttribute are kept, so other forced members are ignored. The defaults use
    /// DataMember names while forced entries use CLR property names.
    /// </summary>
    private static IEnumerable<string> GetJoinProperties<T>(Expression<Func<T, object>>[] forceLoadReferenceProperties) where T : class, IPersistableObject, ICopyable<T>
    {
        if (forceLoadReferenceProperties == null || !forceLoadReferenceProperties.Any())
        {
            return GetJoinProperties<T>();
        }
        var customJoinProperties = new HashSet<string>(forceLoadReferenceProperties.Select(ReflectionSupport.GetMemberName));
        return GetJoinProperties<T>().Union(typeof(T).GetProperties().Where(pi => pi.GetCustomAttribute<ReferenceAttribute>() != null && customJoinProperties.Contains(pi.Name)).Select(pi => pi.Name));
    }

    private static IEnumerable<string> GetJoinProperties<T>() where T : class, IPersistableObject, ICopyable<T>
    {
        // A property becomes a default join only with all three attributes: Reference,
        // SecurityAccessible and DataMember.
        return _joinPropertiesCache.GetOrAdd(typeof(T), type => type.GetProperties().Where(pi => pi.GetCustomAttribute<ReferenceAttribute>() != null && pi.GetCustomAttribute<SecurityAccessibleAttribute>() != null && pi.GetCustomAttribute<DataMemberAttribute>() != null).Select(x => x.GetCustomAttribute<DataMemberAttribute>().Name));
    }

    private static IEnumerable<string> GetJoinPropertiesForRefChild<T>() where T : class, IPersistableObject, ICopyable<T>
    {
        // Either attribute qualifies, so children and references are both included.
        return _joinPropertiesForRefChildDictionary.GetOrAdd(typeof(T), type => type.GetProperties().Where(pi => pi.GetCustomAttributes().Any(attr => attr is ReferenceAttribute || attr is ChildAttribute)).Select(pi => pi.Name));
    }

    /// <summary>
    /// Sorts a model type's public properties into groups by attribute and by whether the property
    /// type implements IPersistableObject or IEnumerable.
    /// </summary>
    private class PropertiesContainer
    {
        public List<PropertyInfo> ChildSingleProperties { get; }

        public List<PropertyInfo> ChildListProperties { get; }

        public List<PropertyInfo> ReferenceSingleProperties { get; }

        public List<PropertyInfo> ReferenceListProperties { get; }

        public List<PropertyInfo> NavigationalSingleProperties { get; }

        public List<PropertyInfo> NavigationalListProperties { get; }

        public List<PropertyInfo> NavigationalCustomProperties { get; }

        public PropertiesContainer(Type itemType)
        {
            // Navigational and NotMapped properties are excluded from the child and reference
            // groups.
            var propertyInfos = itemType.GetProperties().Where(prop => !Attribute.IsDefined(prop, typeof(NavigationalAttribute)) && !Attribute.IsDefined(prop, typeof(System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute))).ToList();
            // Single and list groups are told apart only by implemented interfaces, so a type
            // implementing both interfaces would fall into both groups.
            ChildSingleProperties = propertyInfos.Where(prop => prop.PropertyType.GetInterfaces().Any(type => type == typeof(IPersistableObject)) && Attribute.IsDefined(prop, typeof(ChildAttribute))).ToList();
            ChildListProperties = propertyInfos.Where(prop => prop.PropertyType.GetInterfaces().Any(type => type == typeof(IEnumerable)) && Attribute.IsDefined(prop, typeof(ChildAttribute))).ToList();
            ReferenceSingleProperties = propertyInfos.Where(prop => prop.PropertyType.GetInterfaces().Any(type => type == typeof(IPersistableObject)) && Attribute.IsDefined(prop, typeof(ReferenceAttribute))).ToList();
            ReferenceListProperties = propertyInfos.Where(prop => prop.PropertyType.GetInterfaces().Any(type => type == typeof(IEnumerable)) && Attribute.IsDefined(prop, typeof(ReferenceAttribute))).ToList();
            var navigationalPropertyInfos = itemType.GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(NavigationalAttribute))).ToList();
            // Navigational single properties marked Required are left out of this group, while the
            // list and custom groups take every navigational property of the matching interface.
            NavigationalSingleProperties = navigationalPropertyInfos.Where(prop => prop.PropertyType.GetInterfaces().Any(type => type == typeof(IPersistableObject)) && !Attribute.IsDefined(prop, typeof(System.ComponentModel.DataAnnotations.RequiredAttribute))).ToList();
            NavigationalListProperties = navigationalPropertyInfos.Where(prop => prop.PropertyType.GetInterfaces().Any(type => type == typeof(IEnumerable))).ToList();
            NavigationalCustomProperties = navigationalPropertyInfos.Where(prop => prop.PropertyType.GetInterfaces().Any(type => type == typeof(ICustomPropertiesObject))).ToList();
        }
    }
}
