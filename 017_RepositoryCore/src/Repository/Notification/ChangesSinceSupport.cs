/*
 * Keeps a rolling in-memory log of entity changes and answers "what changed since a given time"
 * queries from it. StartMonitoringChanges subscribes a handler to the change monitor, and each
 * event is appended to a per-type queue that is trimmed to the last ten minutes. FindChangesSince
 * reads those queues and loads the current non-deleted objects for each type through the
 * repository factory with one ID filter. It then pairs each logged change with its loaded object,
 * or reports the change as a delete. The per-type queues in the concurrent dictionary are the
 * state shared between the event handler and the queries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Expressions;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Notification
{
    internal class ChangesSinceSupport : IChangesSinceSupport
    {
        /// <summary>
        /// Retention window in minutes; it is negative because it is passed to AddMinutes to get a
        /// cutoff before now.
        /// </summary>
        private const double StoreTime = -10.0;
        /// <summary>
        /// For each type, a change count above this returns only an overflow marker instead of the
        /// changes.
        /// </summary>
        private const int MaxChangesLimit = 500;
        private readonly IChangeMonitor _changeMonitor;
        private readonly ConcurrentDictionary<Type, ConcurrentQueue<ChangedEntity>> _changeDictionary;
        private readonly IExpressionBuilder _expressionBuilder;

        public ChangesSinceSupport(IChangeMonitor changeMonitor, IExpressionBuilder expressionBuilder)
        {
            _changeMonitor = changeMonitor;
            _changeDictionary = new ConcurrentDictionary<Type, ConcurrentQueue<ChangedEntity>>();
            _expressionBuilder = expressionBuilder;
        }

        public void StartMonitoringChanges()
        {
            // The null first argument is passed through as is; the handler records every event it
            // receives, whatever its entity type.
            _changeMonitor.RegisterEntityChangedEventHandler(
                null, ChangeMonitorOnEntityChanged);
        }

        private void ChangeMonitorOnEntityChanged(object sender, EntityChangedEventArgs entityChangedEventArgs)
        {
            ConcurrentQueue<ChangedEntity> concurrentQueue = _changeDictionary.GetOrAdd(entityChangedEventArgs.ChangeInfo.EntityType, new ConcurrentQueue<ChangedEntity>());
            concurrentQueue.Enqueue(new ChangedEntity()
            {
                Type = entityChangedEventArgs.ChangeInfo.EntityType,
                ChangeType = entityChangedEventArgs.ChangeInfo.ChangeType,
                ID = entityChangedEventArgs.ChangeInfo.EntityID,
                ChangeTime = DateTime.UtcNow
            });
            // Queues are appended in arrival order, so the oldest entries sit at the front, and
            // dequeuing stops at the first entry still inside the ten-minute window. A type's
            // queue is trimmed only when a new change for that type arrives.
            while (concurrentQueue.TryPeek(out var result) && result.ChangeTime < DateTime.UtcNow.AddMinutes(StoreTime))
            {
                concurrentQueue.TryDequeue(out _);
            }
        }

        /// <summary>
        /// Being an iterator, this method runs only when its result is enumerated, and it reads the
        /// queues at that time. Changes older than about ten minutes are gone, whatever value since
        /// has.
        /// </summary>
        public IEnumerable<ChangesSinceOutput> FindChangesSince(IRepositoryFactoryFacade repositoryFactory, DateTime since, Type[] types, bool legacyChanges, Dictionary<Type, string> filterDictionary = null)
        {
            List<ChangesSinceOutput> sortedOutput = new List<ChangesSinceOutput>();
            int sortTypeCount = 0;
            Dictionary<Guid, IRepositoryObject> repositoryObjects = new Dictionary<Guid, IRepositoryObject>();
            foreach (var type in types.Distinct())
            {
                List<ChangedEntity> changedEntities = new List<ChangedEntity>();
                if (_changeDictionary.TryGetValue(type, out var queue))
                {
                    // SkipWhile relies on queue order being time order. With since set to five
                    // minutes ago, it drops the leading older entries and keeps every later one.
                    changedEntities = queue.SkipWhile(f => f.ChangeTime < since).ToList();
                }

                // Over the limit, no objects are loaded for this type; only the marker is
                // returned.
                if (changedEntities.Count > MaxChangesLimit)
                {
                    // Marker with an empty Id and ChangeType Undefined tells the caller the window held
                    // too many changes to list.
                    yield return new ChangesSinceOutput()
                    {
                        Id = Guid.Empty,
                        ChangeType = ChangeType.Undefined,
                        Type = ModelRegistry.LookupResourceFullName(type, false)
                    };
                }
                else if (changedEntities.Count > 0)
                {
                    // Deleted entities cannot be loaded, so only IDs of other change kinds are
                    // queried. The HashSet stops an ID that changed several times from appearing
                    // twice in the filter.
                    HashSet<Guid> ids = new HashSet<Guid>();
                    changedEntities.ForEach(f =>
                    {
                        if (f.ChangeType != ChangeType.Delete)
                        {
                            ids.Add(f.ID);
                        }
                    });
                    if (ids.Count > 0)
                    {

                        string filter = "";
                        bool noFilter = filterDictionary == null || !filterDictionary.TryGetValue(type, out filter) || string.IsNullOrEmpty(filter);
                        // Example: ids A and B with filter "Name eq 'x'" give "(ID eq A OR ID eq
                        // B) AND (Name eq 'x')". With no filter, or with "*", only the
                        // parenthesised ID part is sent.
                        var filterText = "(ID eq " + string.Join(" OR ID eq ", ids) + (noFilter || filter.Equals("*") ? ")" : ") AND (" + filter + ")");
                        foreach (IRepositoryObject repositoryObject in ((dynamic)repositoryFactory.GetModelRepository(type)).GetAll(
                            _expressionBuilder.FromFilter(type, filterText, CaseComparator.Lower), !noFilter))
                        {
                            // This dictionary collects loaded objects across all requested types,
                            // not just the current one.
                            repositoryObjects.Add(repositoryObject.ID, repositoryObject);
                        }
                    }
                    // Counts the types that produced changes in legacy mode; the final sort runs
                    // only when more than one type did.
                    sortTypeCount += legacyChanges && changedEntities.Count > 0 ? 1 : 0;
                    foreach (var changedEntity in changedEntities)
                    {
                        bool found = repositoryObjects.ContainsKey(changedEntity.ID);
                        // A change is emitted if it is a delete or if its object was loaded.
                        // Outside legacy mode, a non-Add change whose object the query did not
                        // return is still emitted, as a Delete, while such Adds are dropped. In
                        // legacy mode every unloaded non-delete change is dropped.
                        if (changedEntity.ChangeType == ChangeType.Delete
                        || found
                        || !(changedEntity.ChangeType == ChangeType.Add || legacyChanges))
                        {
                            ChangesSinceOutput changesSinceOutput = new ChangesSinceOutput()
                            {
                                ChangeType = found ? changedEntity.ChangeType : ChangeType.Delete,
                                Object = (changedEntity.ChangeType == ChangeType.Delete || !found)
                                    ? null
                                    : (IGeneratedRepositoryObject)repositoryObjects[changedEntity.ID],
                                Id = changedEntity.ID,
                                Type = ModelRegistry.LookupResourceFullName(changedEntity.Type, false),
                                ChangeDate = changedEntity.ChangeTime
                            };
                            // Legacy requests over several types are buffered so they can be
                            // merged by change time; all other output streams out per type, in
                            // queue order.
                            if (legacyChanges && types.Length > 1)
                            {
                                sortedOutput.Add(changesSinceOutput);
                            }
                            else
                            {
                                yield return changesSinceOutput;
                            }
                        }
                    }
                }
            }
            if (sortTypeCount > 1)
            {
                // Orders the buffered output across types by ChangeDate, earliest first.
                sortedOutput.Sort((a, b) => a.ChangeDate < b.ChangeDate ? -1 : 1);
            }
            foreach (ChangesSinceOutput changesSinceOutput in sortedOutput)
            {
                yield return changesSinceOutput;
            }
        }

        /// <summary>
        /// One recorded change. ChangeTime is the UTC time at which the handler ran.
        /// </summary>
        private struct ChangedEntity
        {
            public Type Type;
            public Guid ID;
            public ChangeType ChangeType;
            public DateTime ChangeTime;
        }
    }
}
