/*
 * Computes, for one resource, the rights that each of several subjects holds under the generic
 * rule category. The constructor builds a single RulesEngineContextSettings from the generic
 * configuration constants, the audit-logging flag and the resource fetcher. GetSubjectRights loads
 * the matching rules once, then walks the subject map and asks the wrapped engine to aggregate the
 * rights of each subject. GetAllowedActions applies no limit of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Util;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;

namespace Repository.Core.Security.RulesEngine
{
    internal class GenericRuleEngine : RuleEngineWrapper<IResourceObject>, IGenericRuleEngine
    {
        public GenericRuleEngine(Func<IRuleRepository, IRuleEngine> ruleEngineProvider,
            IRuleRepository repository, IResourceObjectFetcher resourceObjectFetcher, IRulesEngineAuditLogSetting rulesEngineAuditLogSetting)
            : base(ruleEngineProvider, repository)
        {
            RulesEngineContextSettings = new RulesEngineContextSettings(SecurityConstants.GenericRulesEngineConfiguration.Category,
                SecurityConstants.GenericRulesEngineConfiguration.SubjectName, SecurityConstants.GenericRulesEngineConfiguration.SubjectType,
                SecurityConstants.GenericRulesEngineConfiguration.ActionMap, SecurityConstants.GenericRulesEngineConfiguration.ModelRegistry,
                rulesEngineAuditLogSetting.IsEvaluationAuditLoggingOn, resourceObjectFetcher);
        }

        private RulesEngineContextSettings RulesEngineContextSettings { get; }

        /// <summary>
        /// Reports all 32 low action bits as allowed, whatever the resource or environment.
        /// </summary>
        public override long GetAllowedActions(IResourceObject resource, Environment environment)
        {
            return 0xffffffffL;
        }

        /// <summary>
        /// This is a lazy iterator, so the rules are not fetched until the caller starts
        /// enumerating. Example: a map {TypeA: [s1, s2], TypeB: [s3]} yields (s1, r1), (s2, r2),
        /// (s3, r3), one pair for each subject in map order.
        /// </summary>
        public IEnumerable<Tuple<IResourceObject, long>> GetSubjectRights(Dictionary<Type, List<IResourceObject>> subjectMap, IResourceObject resource, string resourceType,
            long privilegesFilter = 0xffffffffL)
        {
            // The rules are selected by resource key, privilegesFilter and category, then
            // materialized once and reused for every subject.
            var rules = RuleRepository.GetRulesForEvaluation(ResourceKey.GetResourceKey(resource, resourceType), privilegesFilter, RulesEngineContextSettings.Category)
                            .ToList();
            
            foreach (var entry in subjectMap)
            {
                // The settings object is shared by the whole engine and is overwritten with each
                // map key before that key's subjects are evaluated.
                RulesEngineContextSettings.SubjectType = entry.Key;
                foreach (var subject in entry.Value)
                {
                    var globals = CreateGlobals(subject, resource);
                    yield return new Tuple<IResourceObject, long>(subject,
                        RuleEngine.AggregateRights(RulesEngineContextSettings, globals, privilegesFilter, rules, false));
                }
            }
        }
        
        private Dictionary<string, object> CreateGlobals(IResourceObject subject, IResourceObject resource)
        {
            // The globals combine the configured subject name, the subject and the resource; null
            // and 3L are passed exactly as given.
            return GlobalsCreator.Create(RulesEngineContextSettings.SubjectName, subject, null, resource, 3L);
        }
    }
}
