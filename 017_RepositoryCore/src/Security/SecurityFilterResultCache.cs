/*
 * Caches the outcome of security filter checks per entity, per user-and-environment context and
 * per action, and drops entries when entities change. Entities, contexts and environment keys are
 * each mapped to a long sequence number, and the result, relationship, user and lock tables are
 * keyed by these numbers. That is why a full reset must replace the sequence maps and every table
 * together, under one lock. A per-user index gates reads and drives user-wide invalidation, a
 * related-entity index spreads invalidation to dependents, and one lock object per entity
 * serialises reads and writes of that entity's results. Caching is off on single-node setups and
 * for types outside an included set.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Util;
using Garvovex.Sense.Logging;
using Repository.Core.Resource.Support;
using Garvovex.Sense.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Threading;

namespace Repository.Core.Security
{
    /// <summary>
    /// A set built on a concurrent dictionary; the bool values carry no meaning and only the keys
    /// are used.
    /// </summary>
    public class ConcurrentSet<T> : ConcurrentDictionary<T, bool>
    {
        public ICollection<T> Values => Keys;

        public bool Contains(T value)
        {
            return ContainsKey(value);
        }

        /// <summary>
        /// Stores a dummy value and returns false when the value is already present, so adding a
        /// duplicate changes nothing.
        /// </summary>
        public bool TryAdd(T value)
        {
            return TryAdd(value, false);
        }
    }

    /// <summary>
    /// Key for one entity. Tuple value equality makes two instances with the same type and id
    /// equal, so they share one sequence number.
    /// </summary>
    public class SecurityEntity : Tuple<Type, Guid>
    {
        public SecurityEntity(Type entityType, Guid entityId)
            : base(entityType, entityId)
        {
        }

        public Type Type => Item1;
        public Guid Id => Item2;
    }

    /// <summary>
    /// Key for a user in one environment; equal user id and environment sequence map to the same
    /// context sequence.
    /// </summary>
    public class SecurityFilterContext : Tuple<Guid, long>
    {
        public SecurityFilterContext(Guid userId, long environmentKeySequence)
            : base(userId, environmentKeySequence)
        {
        }

        public Guid UserId => Item1;
        public long EnvironmentKeySequence => Item2;
    }

    /// <summary>
    /// Records which actions were checked and which passed. It stores them either as two long
    /// bitmasks or as a dictionary from action to result, and the mode is fixed at construction.
    /// </summary>
    public class SecurityFilterResults 
    {
        private readonly bool _useBitmasks;
        private long _evaluatedActions;
        private long _evaluatedResults;
        private readonly ConcurrentDictionary<SecurityActions, bool> _resultDictionary;
        
        public long EvaluatedActions {
            // In dictionary mode the mask is rebuilt from the dictionary keys on every read, so
            // both modes report the same long form.
            get => _useBitmasks ? _evaluatedActions : SecurityActionHelper.ActionsToLong(_resultDictionary?.Keys?.ToList());
            private set => _evaluatedActions = value; 
        }

        public long EvaluatedResults {
            // Only dictionary entries whose value is true contribute to the passed-action mask.
            get => _useBitmasks ? _evaluatedResults : SecurityActionHelper.ActionsToLong(_resultDictionary?.Where(r => r.Value)?.Select(r => r.Key)?.ToList());
            private set => _evaluatedResults = value;
        }

        public SecurityFilterResults(bool useBitmasks)
        {
            _useBitmasks = useBitmasks;
            
            // In bitmask mode the dictionary stays null and is never read.
            if (!_useBitmasks)
            {
                _resultDictionary = new ConcurrentDictionary<SecurityActions, bool>();
            }
        }

        public SecurityFilterResults(SecurityActions action, bool result, bool useBitmasks) : this(useBitmasks)
        {
            Set(action, result);
        }

        public SecurityFilterResults(SecurityFilterResults results) : this(results._useBitmasks)
        {
            Set(results);
        }

        public void Set(SecurityActions action, bool result)
        {
            if (_useBitmasks)
            {
                // Bitmask mode only ever adds bits, so a later false result cannot clear an
                // earlier pass: Set(Read, true) followed by Set(Read, false) leaves Read set in
                // EvaluatedResults. Dictionary mode overwrites instead, so the last call wins.
                EvaluatedActions |= (long) action;

                if (result)
                {
                    EvaluatedResults |= (long) action;
                }
            }
            else
            {
                _resultDictionary[action] = result;
            }
        }

        public void Set(Dictionary<SecurityActions, bool> results)
        {
            foreach (var r in results)
            {
                Set(r.Key, r.Value);
            }
        }

        public void Set(SecurityFilterResults results)
        {
            if (_useBitmasks)
            {
                // The merge ORs the other instance's masks into this one.
                EvaluatedActions = results.EvaluatedActions | EvaluatedActions;
                EvaluatedResults = results.EvaluatedResults | EvaluatedResults;
            }
            else
            {
                // Both instances must use the same mode, because the source's dictionary is read
                // directly. The copy constructor guarantees this by taking the source's mode.
                foreach (var r in results._resultDictionary)
                {
                    Set(r.Key, r.Value);
                }
            }
        }

        /// <summary>
        /// Callers receive a copy, so changes they make never reach the cached instance.
        /// </summary>
        public SecurityFilterResults GetCopy()
        {
            return new SecurityFilterResults(this);
        }

        public bool ReadActionEvaluated()
        {
            if (_useBitmasks)
            {
                // Read counts as checked only when its bit is set in the checked-actions mask.
                return (EvaluatedActions & (long) SecurityActions.Read) == (long) SecurityActions.Read;
            }
            
            return _resultDictionary.ContainsKey(SecurityActions.Read);
        }
        
        /// <summary>
        /// An action that was never checked reports as not readable, the same as a failed check.
        /// </summary>
        public bool IsReadable()
        {
            if (ReadActionEvaluated())
            {
                return _useBitmasks ? (EvaluatedResults & (long) SecurityActions.Read) == (long) SecurityActions.Read : _resultDictionary[SecurityActions.Read];
            }

            return false;
        }
    }

    public class UserSecurityFilterResults : ConcurrentDictionary<long, SecurityFilterResults>
    {
        /// <summary>
        /// Returns a copy of the stored results, or null when this context has nothing stored.
        /// </summary>
        public SecurityFilterResults GetSecurityFilterResults(long contextSeq)
        {
            if (TryGetValue(contextSeq, out var results))
            {
                results = results.GetCopy();
            }
            return results;
        }
    }

    public class UserAppResourcePrivileges : ConcurrentDictionary<long, List<EngineResourcePrivileges>>
    {
        /// <summary>
        /// Builds a fresh list of new items that copy only Resource and CanCreate. Returns null,
        /// not an empty list, when the context has no entry.
        /// </summary>
        public List<EngineResourcePrivileges> GetResourcePrivileges(long contextSeq)
        {
            List<EngineResourcePrivileges> resultingPrivileges = null;
            if (TryGetValue(contextSeq, out var privileges))
            {
                resultingPrivileges = new List<EngineResourcePrivileges>();
                privileges.ForEach(p =>
                {
                    resultingPrivileges.Add(new EngineResourcePrivileges(){Resource = p.Resource, CanCreate = p.CanCreate});
                });                
            }
            return resultingPrivileges;
        }
    }

    public sealed class SecurityFilterResultCache : ISecurityFilterResultCache, ICacheApi, IDisposable
    {
        /// <summary>
        /// Each counter backs one sequence map. Interlocked.Increment hands out the next value, so
        /// the first sequence issued after a reset is 1.
        /// </summary>
        private long _environmentKeyIndex;
        private long _securityFilterContextIndex;
        private long _securityEntityIndex;
        
        /// <summary>
        /// Entity sequence to context sequence to results.
        /// </summary>
        private ConcurrentDictionary<long, UserSecurityFilterResults> _filterResultDictionary = new ConcurrentDictionary<long, UserSecurityFilterResults>();
        private ConcurrentDictionary<Guid, UserAppResourcePrivileges> _appObjectPrivilegeDictionary = new ConcurrentDictionary<Guid, UserAppResourcePrivileges>();
        /// <summary>
        /// Maps an entity sequence to the entities whose cached results depend on it; invalidating
        /// the key also invalidates each of them.
        /// </summary>
        private ConcurrentDictionary<long, ConcurrentSet<long>> _entityRelationshipDictionary = new ConcurrentDictionary<long, ConcurrentSet<long>>();
        /// <summary>
        /// Maps a user id to the entity sequences seen for that user. GetResults uses it as a gate,
        /// and InvalidateCacheByUser uses it to find what to drop.
        /// </summary>
        private ConcurrentDictionary<Guid, ConcurrentSet<long>> _userEntityDictionary = new ConcurrentDictionary<Guid, ConcurrentSet<long>>();
        private ConcurrentDictionary<string, long> _environmentKeyDictionary = new ConcurrentDictionary<string, long>();
        private ConcurrentDictionary<SecurityFilterContext, long> _securityFilterContextDictionary = new ConcurrentDictionary<SecurityFilterContext, long>();
        private ConcurrentDictionary<SecurityEntity, long> _securityEntityDictionary = new ConcurrentDictionary<SecurityEntity, long>();
        /// <summary>
        /// Lets invalidation recover the type and id of an entity from its sequence alone.
        /// </summary>
        private ConcurrentDictionary<long, SecurityEntity> _securityEntityReverseDictionary = new ConcurrentDictionary<long, SecurityEntity>();
        
        /// <summary>
        /// Guards the lookup and creation of entity locks, and the full reset that swaps every
        /// table.
        /// </summary>
        private readonly object _globalLock = new object();
        private ConcurrentDictionary<long, object> _entityLocks = new ConcurrentDictionary<long, object>();
        private readonly ReaderWriterLockSlim _modifiedDateLock = new ReaderWriterLockSlim();

        private DateTime _modifiedDate;

        private readonly INodeConfig _nodeConfig;
        private readonly IDateTimeProvider _dateTimeProvider;
        
        private readonly IQSLog _auditLog;

        public SecurityFilterResultCache(IChangeMonitor changeMonitor, INodeConfig nodeConfig, IDateTimeProvider dateTimeProvider, IQSLogManager logManager)
        {
            _nodeConfig = nodeConfig;
            _dateTimeProvider = dateTimeProvider;
            
            // These types join the included set depending on app config. The set is static, so an
            // addition is shared by every instance in the process.
            if (_nodeConfig.AppConfig.UseSecurityCacheForReloadTasks)
            {
                _includedTypes.Add(typeof(ReloadTask));
            }

            if (_nodeConfig.AppConfig.UseSecurityCacheForExtensions)
            {
                _includedTypes.Add(typeof(Extension));
            }

            if (_nodeConfig.AppConfig.UseSecurityCacheForSharedContent)
            {
                _includedTypes.Add(typeof(SharedContent));
            }
            
            // Entity changes and database reconnects both lead into invalidation.
            changeMonitor.RegisterEntityChangedEventHandler(null, OnEntityChanged);
            changeMonitor.DatabaseReconnect += OnDatabaseReconnect;

            _auditLog = logManager.GetLogger(Facility.Core, GetType());
        }

        /// <summary>
        /// Types whose results may be cached; membership is checked by exact type.
        /// </summary>
        private static readonly HashSet<Type> _includedTypes = new HashSet<Type>
        {
            typeof(App),
            typeof(AppContent),
            typeof(AppDataSegment),
            typeof(AppInternal),
            typeof(AppObject),
            typeof(User),
            typeof(Stream),
            typeof(DataConnection),
            typeof(CustomPropertyValue),
            typeof(UserAttribute)
        };

        public CacheType CacheType { get; } = CacheType.Security;

        public CacheInfo CacheInfo {
            get
            {
                return new CacheInfo
                {
                    Size = _filterResultDictionary.Values.Sum(results => results.Values.Sum(res => res.EvaluatedResults)),
                    ModifiedDate = ModifiedDate
                };
            }
        }

        public void InvalidateCache()
        {
            InvalidateCache(null);
        }
        
        private DateTime ModifiedDate
        {
            // Reads and writes of the modified date go through a reader-writer lock.
            get => _modifiedDateLock.Read(() => _modifiedDate);
            set => _modifiedDateLock.Write(() => _modifiedDate = value);
        }
        
        private bool TryGetEntityLock<T>(Guid entityId, bool forceCreation, out object entityLock)
        {
            return TryGetEntityLock(new SecurityEntity(typeof(T), entityId), forceCreation, out entityLock);
        }

        private bool TryGetEntityLock(SecurityEntity entity, bool forceCreation, out object entityLock)
        {
            return TryGetEntityLock(GetSecurityEntitySequence(entity), forceCreation, out entityLock);
        }

        /// <summary>
        /// With forceCreation set, a lock object is created if absent and the method always returns
        /// true. Without it, only an existing lock is returned. Holding _globalLock means a lookup
        /// cannot interleave with the full reset that replaces _entityLocks.
        /// </summary>
        private bool TryGetEntityLock(long entitySeq, bool forceCreation, out object entityLock)
        {
            lock (_globalLock)
            {
                if (forceCreation)
                {
                    entityLock = _entityLocks.GetOrAdd(entitySeq, _ => new object());
                    return true;
                }

                return _entityLocks.TryGetValue(entitySeq, out entityLock);
            }
        }

        public SecurityFilterResults GetResults<T>(Guid entityId, SecurityFilterContext context) where T : IPersistableObject
        {
            if (!CacheEnabled<T>())
            {
                return null;
            }

            var entity = new SecurityEntity(typeof(T), entityId);
            var entitySeq = GetSecurityEntitySequence(entity);

            try
            {
                // A result is served only once this user's index already holds the entity;
                // otherwise an empty table is seeded so CacheResult has somewhere to write.
                // Example: the first call for user U and entity E returns null but adds E to U's
                // set and creates E's empty table. After CacheResult stores Read=true, a second
                // call returns a copy of that result.
                if (!_userEntityDictionary.ContainsKey(context.UserId) || !_userEntityDictionary[context.UserId].Contains(entitySeq))
                {
                    // We did not get a positive result (filter passed) for this user/object combination. 
                    // However, to prevent unintended lookups on things that are accessed many times by many users, 
                    // we will make sure this combination exists in our caches with a blank result (filter did not pass). 
                    InitialCacheResult(entitySeq, context);
                    return null;
                }
            }
            catch
            {
                // Any exception during the gate check, such as the user's entry being removed
                // between ContainsKey and the indexer, is handled as a miss and seeds the entry.
                InitialCacheResult(entitySeq, context);
                return null;
            }

            // No lock means the entity was never seeded or was reset, so nothing is returned.
            if (TryGetEntityLock(entity, false, out var entityLock))
            {
                lock (entityLock)
                {
                    try
                    {
                        // GetContextSequence may issue a new sequence for an unseen context, in
                        // which case the lookup returns null.
                        return _filterResultDictionary.GetOrAdd(entitySeq, _ => new UserSecurityFilterResults()).GetSecurityFilterResults(GetContextSequence(context));
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            return null;
        }

        private void InitialCacheResult(long entitySeq, SecurityFilterContext context)
        {
            // Adding the entity to the user's set makes the next GetResults call for this pair
            // pass the gate.
            _userEntityDictionary.GetOrAdd(context.UserId, _ => new ConcurrentSet<long>()).TryAdd(entitySeq);

            TryGetEntityLock(entitySeq, true, out var entityLock);

            lock (entityLock)
            {
                // Only an empty table is created; results already stored for the entity are left
                // as they are.
                _filterResultDictionary.GetOrAdd(entitySeq, _ => new UserSecurityFilterResults());
            }
        }
        
        public void CacheResult<T>(Guid entityId, SecurityFilterContext context, SecurityActions action, bool result, List<Tuple<Type, Guid>> relatedEntities) where T : IPersistableObject
        {
            // Wraps a single action and result in a one-entry dictionary.
            CacheResult<T>(entityId, context, new Dictionary<SecurityActions, bool>{{ action, result }}, relatedEntities);
        }

        public void CacheResult<T>(Guid entityId, SecurityFilterContext context, Dictionary<SecurityActions, bool> results, List<Tuple<Type, Guid>> relatedEntities) where T : IPersistableObject
        {
            if (!CacheEnabled<T>())
            {
                return;
            }

            var entity = new SecurityEntity(typeof(T), entityId);
            var entitySeq = GetSecurityEntitySequence(entity);
            TryGetEntityLock(entitySeq, true, out var entityLock);

            lock (entityLock)
            {
                try
                {
                    var contextSeq = GetContextSequence(context);
                    // Results are stored only when the entity's table already exists, and
                    // GetResults seeds it. A CacheResult with no earlier GetResults for the
                    // entity, or one made after an invalidation, stores nothing.
                    if (_filterResultDictionary.TryGetValue(entitySeq, out var filterResults))
                    {
                        _userEntityDictionary.GetOrAdd(context.UserId, _ => new ConcurrentSet<long>()).TryAdd(entitySeq);

                        var userFilterResult = filterResults.GetOrAdd(contextSeq, _ => new SecurityFilterResults(_nodeConfig.AppConfig.UseOptimizedSecurityCache));

                        // The batch is merged only if Read has already passed or this batch says
                        // it passed. Otherwise the entry is replaced by Read=false alone, so other
                        // actions are dropped: a batch of {Update=true} with no earlier readable
                        // entry leaves just Read=false.
                        if (userFilterResult.IsReadable() || results.ContainsKey(SecurityActions.Read) && results[SecurityActions.Read])
                        {
                            userFilterResult.Set(results);
                        }
                        else
                        {
                            filterResults[contextSeq] = new SecurityFilterResults(SecurityActions.Read, false, _nodeConfig.AppConfig.UseOptimizedSecurityCache);
                        }

                        // This entity is recorded as dependent on each related entity, so that
                        // invalidating a related entity also drops this entity's results.
                        relatedEntities.ForEach(e =>
                        {
                            _entityRelationshipDictionary.GetOrAdd(GetSecurityEntitySequence(new SecurityEntity(e.Item1, e.Item2)), _ => new ConcurrentSet<long>()).TryAdd(entitySeq);
                        });

                        // The modified date moves only when results were actually written.
                        UpdateModifiedDate();
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        // App object privileges are those we can get from the engine and can't get from repository, i.e. we can't cache them when
        // the user has just logged on, but only after accessing an app. The reason we can't cache them when just logged on, is that
        // the current way of caching user/appobject privileges are maintained in the user sessions which means the cached privileges 
        // are removed when users log off.
        public List<EngineResourcePrivileges> GetEngineResourcePrivileges(Guid appId, SecurityFilterContext context)
        {
            try
            {
                // This is the same gate as GetResults, applied to the App entity, except that a
                // miss here seeds nothing.
                if (!_userEntityDictionary.ContainsKey(context.UserId) || !_userEntityDictionary[context.UserId].Contains(GetSecurityEntitySequence(new SecurityEntity(typeof(App), appId))))
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }

            if (TryGetEntityLock<App>(appId, false, out var entityLock))
            {
                lock (entityLock)
                {
                    var contextSeq = GetContextSequence(context);
                    try
                    {
                        // The app's privilege table is created here on first read, and
                        // CacheEngineResourcePrivileges needs it to exist before it stores
                        // anything. The result is a fresh copy, or null.
                        return _appObjectPrivilegeDictionary.GetOrAdd(appId, _ => new UserAppResourcePrivileges()).GetResourcePrivileges(contextSeq);
                    }
                    catch
                    {
                        return null;
                    }                    
                }
            }

            return null;
        }
        
        public void CacheEngineResourcePrivileges(Guid appId, SecurityFilterContext context, List<EngineResourcePrivileges> engineResourcePrivileges)
        {
            TryGetEntityLock<App>(appId, true, out var entityLock);
            
            lock (entityLock)
            {
                try
                {
                    var contextSeq = GetContextSequence(context);
                    // Indexing the app for the user lets a later GetEngineResourcePrivileges pass
                    // its gate.
                    _userEntityDictionary.GetOrAdd(context.UserId, _ => new ConcurrentSet<long>()).TryAdd(GetSecurityEntitySequence(new SecurityEntity(typeof(App), appId)));

                    // The list is stored as passed in, not copied, and replaces any earlier list
                    // for this context.
                    if (_appObjectPrivilegeDictionary.TryGetValue(appId, out var privileges))
                    {
                        privileges.AddOrUpdate(contextSeq, engineResourcePrivileges, (x, y) => engineResourcePrivileges);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        private void InvalidateCache(Type entityType, Guid entityId)
        {
            InvalidateCache(new SecurityEntity(entityType, entityId));
        }
        
        private void InvalidateCache(SecurityEntity entity, bool triggerInvalidatingByUser = true)
        {
            // A change to a User drops every result seen for that user first; passing false for
            // the flag skips this step.
            if (entity.Type == typeof(User) && triggerInvalidatingByUser)
            {
                // If user's permission change we invalidate that user's results
                InvalidateCacheByUser(entity.Id);
            }

            // Types outside the included set, or any type on a single-node setup, have no
            // per-entity entries to remove.
            if (CacheEnabled(entity.Type))
            {
                // If a cached entity changes we invalidate results for that entity
                var entitySeq = GetSecurityEntitySequence(entity);
                _auditLog.Debug($"Invalidating security filter result cache for entity (type_id): {entity.Type.Name}_{entity.Id}".AsInvariant());
                InvalidateCache(entitySeq);
            }
        }

        private void InvalidateCache(long entitySeq)
        {
            if (TryGetEntityLock(entitySeq, false, out var entityLock))
            {
                lock (entityLock)
                {
                
                    // Removing the entity's table clears it for every context at once.
                    if (_filterResultDictionary.TryRemove(entitySeq, out _))
                    {
                        UpdateModifiedDate();
                    }

                    // Invalidate entities with parent/child relationship also
                    List<long> relatedEntities = null;
                    try
                    {
                        // The indexer throws when the entity has no dependents; the exception is
                        // caught and handled as an empty list.
                        relatedEntities = _entityRelationshipDictionary[entitySeq].Values.ToList();
                    }
                    catch
                    {
                        // ignored
                    }

                    if (relatedEntities != null)
                    {
                        foreach (var r in relatedEntities)
                        {
                            // Each dependent is invalidated recursively, down through its own
                            // dependents, while this entity's lock is held.
                            InvalidateCache(r);
                        }
                    }

                    // The dependents list is removed only after each dependent has been processed.
                    _entityRelationshipDictionary.TryRemove(entitySeq, out _);
                
                    // The reverse lookup is needed because only the sequence is known at this
                    // point.
                    var entity = GetSecurityentityBySeq(entitySeq);
                    if (entity != null && entity.Type == typeof(App))
                    {
                        // the app content is changed, then we have to remove the cached privilege for it; 
                        // but for other entities, since the cached privileges depend on app content, 
                        // the cached privilege will not be affected.
                        _appObjectPrivilegeDictionary.TryRemove(entity.Id, out _);
                    }   
                }
            }

            
        }
        
        public void InvalidateCacheByUser(Guid userId)
        {
            // Removing the user's index first makes this user's next GetResults calls miss and
            // reseed. Each entity the user had seen is invalidated for every context, since tables
            // are held per entity.
            if (_userEntityDictionary.TryRemove(userId, out var userEntities))
            {
                _auditLog.Info($"Invalidating security filter result cache for user with id: {userId}".AsInvariant());

                try
                {
                    foreach (var e in userEntities.Values)
                    {
                        InvalidateCache(e);
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        public bool CacheEnabled<T>() where T : IPersistableObject
        {
            return CacheEnabled(typeof(T));
        }

        private bool CacheEnabled(Type entityType)
        {
            // Always false on a single-node setup. Otherwise only exact types in the included set
            // are cached; subclasses do not match.
            return !_nodeConfig.SingleNodeOnly && _includedTypes.Contains(entityType);
        }
        
        private void OnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            if (_nodeConfig.SingleNodeOnly)
            {
                return;
            }
            
            // A change to a SystemRule or CustomPropertyDefinition drops the whole cache rather
            // than a single entity.
            if (e.ChangeInfo.EntityType == typeof(SystemRule) || e.ChangeInfo.EntityType == typeof(CustomPropertyDefinition))
            {
                InvalidateCache($"changed {e.ChangeInfo.EntityType.Name}".AsInvariant());
                return;
            }

            // Other changes invalidate only when they are flagged as affecting security access.
            if (!e.ChangeInfo.EntityImpactSecurityAccess)
            {
                return;
            }

            InvalidateCache(e.ChangeInfo.EntityType, e.ChangeInfo.EntityID);
        }

        private void OnDatabaseReconnect(object sender, EventArgs e)
        {
            InvalidateCache("database re-connect");
        }

        public void InvalidateCache(string reason)
        {
            // A null reason skips the log line, which is how the public parameterless overload
            // resets quietly.
            if (reason != null)
            {
                _auditLog.Info($"Invalidating entire security filter result cache due to {reason}".AsInvariant());
            }
            
            // Every map and counter is replaced together, so sequences restart at 1 and old
            // sequence numbers no longer point to anything.
            lock (_globalLock)
            {
                _environmentKeyIndex = 0;
                _environmentKeyDictionary = new ConcurrentDictionary<string, long>();
                _securityEntityIndex = 0;
                _securityEntityDictionary = new ConcurrentDictionary<SecurityEntity, long>();
                _securityEntityReverseDictionary = new ConcurrentDictionary<long, SecurityEntity>();

                _securityFilterContextIndex = 0;
                _securityFilterContextDictionary = new ConcurrentDictionary<SecurityFilterContext, long>();
                
                _filterResultDictionary = new ConcurrentDictionary<long, UserSecurityFilterResults>();
                _entityRelationshipDictionary = new ConcurrentDictionary<long, ConcurrentSet<long>>();
                _entityLocks = new ConcurrentDictionary<long, object>();
                _appObjectPrivilegeDictionary = new ConcurrentDictionary<Guid, UserAppResourcePrivileges>();
                _userEntityDictionary = new ConcurrentDictionary<Guid, ConcurrentSet<long>>();
            }

            UpdateModifiedDate();
        }

        private void UpdateModifiedDate()
        {
            ModifiedDate = _dateTimeProvider.UtcNow();
        }
        
        public SecurityFilterContext GetContext(Guid userId, string environmentKey)
        {
            return new SecurityFilterContext(userId, GetEnvironmentKeySequence(environmentKey));
        }

        private long GetContextSequence(SecurityFilterContext context)
        {
            // When fewer than 1000 values remain before long.MaxValue, the whole cache is reset,
            // which also restarts this counter at zero.
            if (_securityFilterContextIndex > long.MaxValue - 1000)
            {
                InvalidateCache("SecurityFilterContextIndex approaching max value");
            }
            
            // Under contention the factory can run more than once and use up a counter value that
            // is never stored; GetOrAdd still returns a single value per key.
            return _securityFilterContextDictionary.GetOrAdd(context, _ => Interlocked.Increment(ref _securityFilterContextIndex));;
        }

        private long GetEnvironmentKeySequence(string environmentKey)
        {
            if (_environmentKeyIndex > long.MaxValue - 1000)
            {
                InvalidateCache("EnvironmentKeyIndex approaching max value");
            }
            
            return _environmentKeyDictionary.GetOrAdd(environmentKey, _ => Interlocked.Increment(ref _environmentKeyIndex));;
        }

        public long GetSecurityEntitySequence(SecurityEntity securityEntity)
        {
            if (_securityEntityIndex > long.MaxValue - 1000)
            {
                InvalidateCache("SecurityEntityIndex approaching max value");
            }
            
            var entitySeq = _securityEntityDictionary.GetOrAdd(securityEntity, _ => Interlocked.Increment(ref _securityEntityIndex));
            // The reverse map is filled alongside the forward one, so invalidation can resolve any
            // sequence this method has returned.
            _securityEntityReverseDictionary.GetOrAdd(entitySeq, _ => securityEntity);
            return entitySeq;
        }

        public SecurityEntity GetSecurityentityBySeq(long entitySeq)
        {
            _securityEntityReverseDictionary.TryGetValue(entitySeq, out var entity);
            // Returns null for an unknown sequence, including one issued before a reset.
            return entity;
        }

        public void Dispose()
        {
            // Releases the reader-writer lock that guards the modified date.
            _modifiedDateLock?.Dispose();
        }
    }
}
