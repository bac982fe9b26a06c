using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;
using Repository.Domain.Attributes;
using static Repository.Domain.ModelRegistry;

namespace Repository.Core.Security.RulesEngine
{
    /// <summary>
    /// Handle Security rule evaluation for <see cref="ServerNodeConfiguration"/>-Entities
    /// </summary>
    internal class SyncRuleEngine : RuleEngineWrapper<ServerNodeConfiguration>, ISyncRuleEngine, IAuditMatrixSupport
    {
        private readonly IRulesEngineUtil _rulesEngineUtil;

        private readonly RulesEngineContextSettings _rulesEngineContextSettings;

        public SyncRuleEngine(Func<IRuleRepository, IRuleEngine> ruleEngineProvider, IRuleRepository repository,
            IRulesEngineUtil rulesEngineUtil, IResourceObjectFetcher resourceObjectFetcher,
            IRulesEngineAuditLogSetting rulesEngineAuditLogSetting)
            : base(ruleEngineProvider, repository)
        {
            _rulesEngineUtil = rulesEngineUtil;
            _rulesEngineContextSettings = new RulesEngineContextSettings(SecurityConstants.SyncRulesEngineConfiguration.Category,
                SecurityConstants.SyncRulesEngineConfiguration.SubjectName, SecurityConstants.SyncRulesEngineConfiguration.SubjectType,
                SecurityConstants.SyncRulesEngineConfiguration.ActionMap, SecurityConstants.SyncRulesEngineConfiguration.ModelRegistry, rulesEngineAuditLogSetting.IsEvaluationAuditLoggingOn,
                resourceObjectFetcher);
        }

        public override long GetAllowedActions(IResourceObject resource, Environment environment)
        {
            // Action flags come only from an AllowedSyncActionsAttribute on the runtime type of
            // the resource, inherited ones included; a type without it gets SyncActions.None, so
            // no action can be granted for it.
            var allowedActions = resource.GetType().GetCustomAttributes(typeof(AllowedSyncActionsAttribute), true);
            // Single throws when more than one AllowedSyncActionsAttribute is found through the
            // hierarchy, so at most one may apply to a type.
            return allowedActions.Any() ? allowedActions.Cast<AllowedSyncActionsAttribute>().Single().Flags : (long)SyncActions.None;
        }

        public IEnumerable<ServerNodeConfiguration> GetLinkedObjects(IEnumerable<ServerNodeConfiguration> nodes, IRepositoryObject resource)
        {
            var contextSettings = CreateContextSettings(_rulesEngineContextSettings);
            var resourceKey = ResourceKey.GetResourceKey(resource, ModelRegistry.ModelRegistryWrapper);

            // Rules are loaded once for the resource key with action mask 1, and the array is
            // reused for every node, so the rule lookup is not repeated per node.
            var rules = RuleRepository.GetRulesForEvaluation(resourceKey, 1L, contextSettings.Category).ToArray();
            // A node is kept when any one rule allows it, so one allowing rule is enough and an
            // empty rule set keeps no node. The filter is lazy and runs again on each enumeration.
            return nodes.Where(f => rules.Select(r => RuleEngine.EvaluateRule(contextSettings, CreateGlobals(f, resource), r)).Any(a => a.Allowed));
        }

        /// <summary>
        /// Since the repository does all filtering, we don't need to check for Action rights.
        /// </summary>
        public IEnumerable<IRepositoryObject> GetLinkedObjects(ServerNodeConfiguration node, Type resourceType, Expression expression = null,
            SyncActions action = SyncActions.Sync)
        {
            var contextSettings = CreateContextSettings(_rulesEngineContextSettings);
            // Without an expression every object of the type is loaded and evaluated one by one,
            // so the cost grows with the number of stored objects.
            var resources = expression == null ? _rulesEngineUtil.GetAllObjects(resourceType) : _rulesEngineUtil.FindObjects(resourceType, expression);
            var resourceName = ResourceKey.GetResourceTypeNamePoco(ModelRegistry.ModelRegistryWrapper, resourceType);
            // The type name is resolved once outside the projection, so each object only builds
            // its key. An object is returned when any result for the requested action allows it.
            return resources.Select(f => new { Key = ResourceKey.GetResourceKey(f, resourceName), Resource = f })
                .Where(f => RuleEngine.Evaluate(contextSettings, CreateGlobals(node, f.Resource), f.Key, (long)action).Any(a => a.Allowed)).Select(f => f.Resource);
        }

        public IEnumerable<RulesEngineEvaluationResult> AuditLinkedObjects(ServerNodeConfiguration node, IRepositoryObject resource)
        {
            var contextSettings = CreateContextSettings(_rulesEngineContextSettings);
            // The audit covers every action the resource type declares through its attribute, not
            // just one requested action.
            return RuleEngine.Audit(contextSettings, CreateGlobals(node, resource), ResourceKey.GetResourceKey(resource, ModelRegistry.ModelRegistryWrapper),
                GetAllowedActions(resource, null));
        }

        public IEnumerable<RulesEngineEvaluationResult> AuditLinkedObjects(ServerNodeConfiguration node, IRepositoryObject resource, IEnumerable<ParsedRule> rules)
        {
            var contextSettings = CreateContextSettings(_rulesEngineContextSettings);
            // Here the given rules are audited as they are, with no lookup by resource key.
            return RuleEngine.Audit(contextSettings, CreateGlobals(node, resource), rules);
        }

        /// <summary>
        /// Create globals for evaluation from security node and resource.
        /// </summary>
        private Dictionary<string, object> CreateGlobals(ServerNodeConfiguration node, IRepositoryObject resource)
        {
            // Context settings are rebuilt on every call only to read the subject name. There is
            // no user for sync rules, so the user slot stays null.
            var contextSettings = CreateContextSettings(_rulesEngineContextSettings);
            return GlobalsCreator.Create(contextSettings.SubjectName, node, null, resource, RuleContextEnum.Sync.MapSecurityRulesContext());
        }
        /// <summary>
        /// <para>
        /// Returns the allowed Garvovex Sense actions for the given user and Garvovex Sense object. If any <see cref="SyncRule" /> that
        /// references the linked Security Node Configuration evaluated to false, NodeFiltered will be added to Denials and Actions will be 0.
        /// If any <see cref="NodeConfigurationRule"/> (or <see cref="SyncRule" /> that does not reference any Security related attribute)
        /// that references the resource evaluates to false: Actions (int) =0, NodeFiltered= false and Denial = rule.ID added.
        /// If any <see cref="SyncRule" /> that references the linked Security Node evaluates to false: Actions (int) =0, NodeFiltered= true and
        /// Denial = rule.ID added.0
        /// </para>
        /// </summary>
        /// <param name="resources">The Garvovex Sense objects for which the resource filters are set</param>
        /// <param name="resourceType">the actual type of the <param name="resources"></param> (Needed when the object is of a  base Type that maps to another Model Type, e.g. Resource)</param>
        /// <param name="actions">The Garvovex Sense action(s) that the rules should target</param>
        /// <param name="environment">Environment</param>
        /// <param name="previewRule"> </param>
        /// <param name="resourceObjectFetcher">Optional: the resourceObjectFetcher that fetches the resources, type will be added here</param>
        /// <returns>
        /// <para>A list of tuples Item1 = resource, Item2 = allowed actions, Item3 = denied actions (rules) , Item4 = Node Filtered</para></returns>
        public IEnumerable<Tuple<IRepositoryObject, long, long, long>> GetRightsForResources(IEnumerable<IRepositoryObject> resources, Type resourceType, long actions, IRepositoryObject subject,
            Environment environment, ParsedRule previewRule = null, ICachingResourceObjectFetcher resourceObjectFetcher = null)
        {
            // A caller-supplied fetcher is passed into the context settings, so its caching
            // applies to this evaluation.
            var context = CreateContextSettings(_rulesEngineContextSettings, resourceObjectFetcher);
            // The subject is cast with "as", so a subject that is not a ServerNodeConfiguration
            // reaches the parameters as null instead of throwing.
            var parameters = new SyncRuleEngineParameters(subject as ServerNodeConfiguration, resourceType, environment);
            return GetRightsForResources(context, parameters, resources, actions, previewRule);
        }
    }
}
