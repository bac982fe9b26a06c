/*
 * Base class for rule-engine front ends that compute rights for a subject against resources.
 * Subclasses supply GetAllowedActions. The helpers narrow its result with a privileges filter,
 * fetch the applicable rules by resource key and context, and have the engine aggregate them with
 * the parameters' globals. They are lazy iterators that reuse and mutate the one parameters object
 * they receive, so after enumeration its Resource or Subject is that of the last item visited.
 */
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.DataContracts;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using SystemRule = Repository.Domain.Model.SystemRule;
using System.Linq;

namespace Repository.Core.Security.RulesEngine
{
    public abstract class RuleEngineWrapper<T> where T : IResourceObject
    {
        protected readonly IRuleEngine RuleEngine;
        protected readonly IRuleRepository RuleRepository;

        /// <summary>
        /// The provider receives the same repository stored here, so the engine and the wrapper
        /// query one rule source.
        /// </summary>
        protected RuleEngineWrapper(Func<IRuleRepository, IRuleEngine> ruleEngineProvider, IRuleRepository repository)
        {
            RuleEngine = ruleEngineProvider(repository);
            RuleRepository = repository;
        }

        protected RuleEngineWrapper(IRuleEngine ruleEngine, IRuleRepository repository)
        {
            RuleEngine = ruleEngine;
            RuleRepository = repository;
        }

        /// <summary>
        /// Returns the bit mask of actions possible on the resource in the environment; the helpers
        /// apply any filter afterwards.
        /// </summary>
        public abstract long GetAllowedActions(IResourceObject resource, Environment environment);

        protected IEnumerable<Tuple<IRepositoryObject, long, long, long>> GetRightsForResources(
            RulesEngineContextSettings rulesEngineContextSettings,
            RuleEngineParameters<T> parameters,
            IEnumerable<IRepositoryObject> resources, long privilegesFilter, ParsedRule previewRule = null)
        {
            foreach (var resource in resources)
            {
                // Also rewrites Globals["resource"], which is passed to the engine below.
                parameters.Resource = resource;
                var allowedActions = GetAllowedActions(resource, parameters.Environment);

                // A filter of zero or less keeps all allowed actions. Otherwise only the shared
                // bits remain: allowed 0b1011 with filter 0b0011 gives 0b0011.
                if (privilegesFilter > 0)
                {
                    allowedActions = allowedActions & privilegesFilter;
                }

                // A preview rule replaces the stored rules entirely, so the rights reflect that
                // single rule.
                var rules = previewRule == null
                    ? RuleRepository.GetRulesForEvaluation(parameters.GetResourceKey(), allowedActions, rulesEngineContextSettings.Category, true, parameters.RuleContext)
                    : new[] {previewRule};

                var giveRightsResult = RuleEngine.AggregateRightsExtended(rulesEngineContextSettings, parameters.Globals, allowedActions, rules);
                // The engine's three extended results are passed through unchanged, each paired
                // with its resource.
                yield return new Tuple<IRepositoryObject, long, long, long>(resource, giveRightsResult.Item1,
                    giveRightsResult.Item2,
                    giveRightsResult.Item3);
            }
        }

        protected IEnumerable<Tuple<IResourceObject, long>> GetObjectRights(
            RulesEngineContextSettings rulesEngineContextSettings,
            RuleEngineParameters<T> parameters,
            IEnumerable<IResourceObject> resources, bool softEval, long privilegesFilter,
            bool includeObjectsWithNoRights)
        {
            foreach (var resource in resources)
            {
                parameters.Resource = resource;
                var allowedActions = GetAllowedActions(resource, parameters.Environment);

                if (privilegesFilter > 0)
                {
                    allowedActions = allowedActions & privilegesFilter;
                }

                // Unlike the preview path, this passes false as the fourth repository argument and
                // forwards softEval to the engine.
                var aggregateRight = RuleEngine.AggregateRights(
                    rulesEngineContextSettings,
                    parameters.Globals, allowedActions,
                    RuleRepository.GetRulesForEvaluation(parameters.GetResourceKey(), allowedActions, rulesEngineContextSettings.Category, false, parameters.RuleContext),
                    softEval);

                // Resources whose aggregated rights come to zero are dropped unless the caller
                // asks for them.
                if(includeObjectsWithNoRights || aggregateRight != 0)
                {
                    yield return new Tuple<IResourceObject, long>(resource, aggregateRight);
                }
            }
        }

        protected IEnumerable<Tuple<T, long>> GetSubjectRights(
            RulesEngineContextSettings rulesEngineContextSettings,
            IEnumerable<T> subjects, long privilegesFilter,
            RuleEngineParameters<T> parameters)
        {
            // Rules are loaded once, for the parameters' current resource, and reused for every
            // subject. GetResourceKey throws if the resource type was an interface and no Resource
            // was set.
            var rules = RuleRepository.GetRulesForEvaluation(parameters.GetResourceKey(),
                privilegesFilter, rulesEngineContextSettings.Category).ToList();

            foreach (var subject in subjects)
            {
                // Updates the subject's entry in Globals, so each subject is evaluated against the
                // same rules.
                parameters.Subject = subject;

                var aggregateRight = RuleEngine.AggregateRights(
                    rulesEngineContextSettings,
                    parameters.Globals, privilegesFilter, rules);

                if (aggregateRight != 0)
                {
                    yield return new Tuple<T, long>(subject, aggregateRight);
                }
            }
        }

        /// <summary>
        /// Builds new settings only when a fetcher is given, copying every other field; without a
        /// fetcher the same instance is returned.
        /// </summary>
        protected static RulesEngineContextSettings CreateContextSettings(RulesEngineContextSettings contextSettings, IResourceObjectFetcher resourceObjectFetcher = null)
        {
            return resourceObjectFetcher != null
                ? new RulesEngineContextSettings(contextSettings.Category, contextSettings.SubjectName, contextSettings.SubjectType, contextSettings.ActionMap,
                    contextSettings.ModelRegistry, contextSettings.IsEvaluationAuditLoggingOn, resourceObjectFetcher)
                : contextSettings;
        }
    }
}
