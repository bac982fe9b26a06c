/*
 * Keeps the rules-engine cache of custom property definitions in step with the repository.
 * Initialize first loads every definition into the cache through the work scope, then registers
 * OnEntityChanged with the change monitor for CustomPropertyDefinition. After that, each add,
 * update or delete event is applied to the cache by entity ID. Initialize must run once before the
 * cache is used, since both the seeding and the event registration happen there.
 */
using System.Linq;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Security.RulesEngine
{
    internal sealed class
        CustomPropertyDefinitionHandler : Loggable, ICustomPropertyDefinitionHandler
    {
        private readonly IChangeMonitor _changeMonitor;
        private readonly ICustomPropertyDefinitionCache _customPropertyDefinitionCache;
        private readonly IQSLog _log;
        private readonly ISecurityWorkScope _workScope;

        public CustomPropertyDefinitionHandler(IQSLogManager logManager, ISecurityWorkScope workScope, 
            IChangeMonitor changeMonitor, ICustomPropertyDefinitionCache customPropertyDefinitionCache)
            : base(Facility.ServiceLayer, logManager)
        {
            _log = logManager.GetLogger(Facility.ServiceLayer, GetType());
            _workScope = workScope;
            _changeMonitor = changeMonitor;
            _customPropertyDefinitionCache = customPropertyDefinitionCache;
        }

        public void Initialize()
        {
            // The cache is seeded with the full set before the handler is registered, so change
            // events are applied to a cache that is already populated.
            _workScope.WorkDisabled<IModelRepository<CustomPropertyDefinition>>(
                repo => _customPropertyDefinitionCache.Initialize(repo.GetAll().ToList<IRulesEngineCustomPropertyDefinition>()));

            _changeMonitor.RegisterEntityChangedEventHandler(new[] { typeof(CustomPropertyDefinition) },
                OnEntityChanged);
        }

        private void OnEntityChanged(object sender, EntityChangedEventArgs e)
        {
            // The handler is registered only for CustomPropertyDefinition, but events for any
            // other entity type are still ignored here.
            if (e.ChangeInfo.EntityType != typeof(CustomPropertyDefinition))
            {
                return;
            }
            switch (e.ChangeInfo.ChangeType)
            {
                // An undefined change is only logged and leaves the cache as it was.
                case ChangeType.Undefined:
                    _log.Error("Change for custom property definition with type 'undefined' received");
                    break;
                case ChangeType.Add:
                    // The event carries only the entity ID, so the entity is read back from the
                    // repository and its stored state is what goes into the cache.
                    _workScope.WorkDisabled<IModelRepository<CustomPropertyDefinition>>(repo =>
                        _customPropertyDefinitionCache.AddValue(repo.Get(e.ChangeInfo.EntityID)));
                    break;
                case ChangeType.Update:
                    _workScope.WorkDisabled<IModelRepository<CustomPropertyDefinition>>(repo =>
                        _customPropertyDefinitionCache.UpdateValue(repo.Get(e.ChangeInfo.EntityID)));
                    break;
                case ChangeType.Delete:
                    // Delete needs only the ID; the repository passed to the lambda is not used.
                    _workScope.WorkDisabled<IModelRepository<CustomPropertyDefinition>>(repo =>
                        _customPropertyDefinitionCache.DeleteValue(e.ChangeInfo.EntityID));
                    break;
            }
        }
    }
}
