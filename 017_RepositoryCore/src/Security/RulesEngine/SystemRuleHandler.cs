/*
 * Keeps an in-memory rule cache in step with the stored SystemRule entities. Initialize must run
 * first: it initializes the custom property definitions, loads every SystemRule into the cache,
 * and then subscribes to entity change events. After that, adds, updates and deletes are mirrored
 * into the cache one rule at a time. All repository access runs inside the work scope's
 * WorkDisabled callback.
 */
using Garvovex.RulesEngine.Cache;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Linq;

namespace Repository.Core.Security.RulesEngine
{
	internal sealed class SystemRuleHandler : Loggable, ISystemRuleHandler
	{
		private readonly IChangeMonitor _changeMonitor;
		private readonly ICustomPropertyDefinitionHandler _customPropertyDefinitionHandler;
		private readonly IQSLog _log;
		private readonly IRuleCache _ruleCache;
		private readonly ISecurityWorkScope _workScope;

		public SystemRuleHandler(IQSLogManager logManager, ISecurityWorkScope workScope, IChangeMonitor changeMonitor, IRuleCache ruleCache, ICustomPropertyDefinitionHandler customPropertyDefinitionHandler)
            : base(Facility.Security, logManager)
		{
			this._log = logManager.GetLogger(Facility.Security, base.GetType());
			this._workScope = workScope;
			this._changeMonitor = changeMonitor;
			this._ruleCache = ruleCache;
			this._customPropertyDefinitionHandler = customPropertyDefinitionHandler;
		}

		public void Initialize()
		{
			this._customPropertyDefinitionHandler.Initialize();
			// Converts each stored rule with ToRuleContainer and hands the whole list to the cache
			// in a single Initialize call.
			this._workScope.WorkDisabled<IModelRepository<SystemRule>>((IModelRepository<SystemRule> repo) =>
			{
				this._ruleCache.Initialize(Enumerable.ToList<RuleContainer>(
                    Enumerable.Select<SystemRule, RuleContainer>(repo.GetAll((System.Linq.Expressions.Expression)null, false, uint.MaxValue, Array.Empty<System.Linq.Expressions.Expression<Func<SystemRule, object>>>()),
                        (SystemRule rule) => rule.ToRuleContainer()
                        )
                    )
                );
			});
			// The handler is registered only after the cache is filled, so every change it applies
			// lands on an initialized cache.
			this._changeMonitor.RegisterEntityChangedEventHandler(new Type[] { typeof(SystemRule) }, new EventHandler<EntityChangedEventArgs>(this.OnEntityChanged));
		}

		private void OnEntityChanged(object sender, EntityChangedEventArgs e)
		{
			// Change types are acted on only when the entity type is SystemRule; any other type is
			// ignored.
			if (e.ChangeInfo.EntityType == typeof(SystemRule))
			{
				switch (e.ChangeInfo.ChangeType)
				{
					case ChangeType.Add:
						this._workScope.WorkDisabled<IModelRepository<SystemRule>>((IModelRepository<SystemRule> repo) =>
						{
							// Re-reads the rule by EntityID so the cache gets the stored state,
							// not data carried in the event.
							this._ruleCache.AddRule(repo.Get(e.ChangeInfo.EntityID, false, uint.MaxValue).ToRuleContainer());
						});
						return;

					case ChangeType.Update:
						this._workScope.WorkDisabled<IModelRepository<SystemRule>>((IModelRepository<SystemRule> repo) => {
							// An update replaces the cached rule with a fresh container built from
							// the re-read entity.
							this._ruleCache.UpdateRule(repo.Get(e.ChangeInfo.EntityID, false, uint.MaxValue).ToRuleContainer());
						});
						return;

					case ChangeType.Delete:
						this._workScope.WorkDisabled<IModelRepository<SystemRule>>((IModelRepository<SystemRule> repo) => {
							// A delete removes the cached rule by EntityID alone, without reading
							// from the repository.
							this._ruleCache.DeleteRule(e.ChangeInfo.EntityID);
						});
						return;

					case ChangeType.Undefined:
						// An Undefined change is logged as an error and otherwise ignored. Any
						// other unlisted change type falls to default and returns silently.
						this._log.Error("Change for system rule with type 'undefined' received");
						return;

					default:
						return;
				}
			}
		}
	}
}
