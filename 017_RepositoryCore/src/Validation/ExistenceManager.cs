using System;
using System.Collections.Concurrent;
using Autofac;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Tracks the existence of objects
    /// </summary>
    internal class ExistenceManager : IExistenceManager
    {
        /// <summary>
        /// Each cache miss opens its own child scope from this one, so resolved repositories are
        /// disposed after the lookup.
        /// </summary>
        private readonly ILifetimeScope _lifetimeScope;
        private readonly IChangeMonitor _changeMonitor;
        /// <summary>
        /// Keyed by id alone, so the same id is shared across entity types.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, bool> _existenceCache;

        public ExistenceManager(ILifetimeScope lifetimeScope, IChangeMonitor changeMonitor)
        {
            _lifetimeScope = lifetimeScope;
            _changeMonitor = changeMonitor;

            // When objects are inserted or deleted to a non-negligible extent (relative the size of the repository),
            // we run the risk of holding on to a lot of resources. However, when such load appears within a reasonable time-span,
            // we do not consider it overly likely that memory consumption will periodically spike to hazardous levels. If this occurs,
            // we should refactor the cache to take object lifetime into account - a feat that will require some thought.
            _existenceCache = new ConcurrentDictionary<Guid, bool>();
            // Registering with a null filter; every entity change notification reaches the
            // handler.
            _changeMonitor.RegisterEntityChangedEventHandler(null, ChangeMonitor_EntityChangedHandler);
        }

        private void ChangeMonitor_EntityChangedHandler(object sender, EntityChangedEventArgs e)
        {
            switch (e.ChangeInfo.ChangeType)
            {
                case ChangeType.Add:
                    // Created and deleted overwrite any cached value, so notifications keep the
                    // cache current without a repository query.
                    _existenceCache.AddOrUpdate(e.ChangeInfo.EntityID, true, (guid, b) => true);
                    break;
                case ChangeType.Delete:
                    _existenceCache.AddOrUpdate(e.ChangeInfo.EntityID, false, (guid, b) => false);
                    break;
                // Updates do not change existence and leave the cache untouched.
                default:
                    break;
            }
        }

        /// <summary>
        /// Consults the change monitor
        /// If not found, a repository query will be made and the response cached
        /// </summary>
        public bool Exists<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject
        {
            // A miss queries the repository once and caches the answer, including false; GetOrAdd
            // may run the factory more than once under concurrent misses, but only one result is
            // stored.
            return _existenceCache.GetOrAdd(id, guid =>
            {
                using (var scope = _lifetimeScope.BeginLifetimeScope())
                {
                    return scope.Resolve<IModelRepository<T>>().ExistsByID(id);
                }
            });
        }
    }
}
