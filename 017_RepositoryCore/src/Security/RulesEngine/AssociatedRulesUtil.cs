/*
 * Finds which cached rules target specific repository objects by matching each rule's resource
 * filter against a key built from the object's resource type name and ID. Each public call fetches
 * the rule cache once from the provider, looks up the type name once and sends every item through
 * the private matcher. One method merges all matches into a distinct sequence; the other keys the
 * matches by item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.RulesEngine.Cache;
using Repository.Domain;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Security.RulesEngine
{
    public class AssociatedRulesUtil : IAssociatedRulesUtil
    {
        /// <summary>
        /// Invoked on every public call, so each call uses whichever cache the provider returns at
        /// that moment.
        /// </summary>
        private readonly Func<IRuleCache> _ruleCacheProvider;

        public AssociatedRulesUtil(Func<IRuleCache> ruleCacheProvider)
        {
            _ruleCacheProvider = ruleCacheProvider;
        }

        public IEnumerable<Guid> GetAssociatedRuleIds<T>(IList<T> items) where T : IRepositoryObject
        {
            var ruleCache = _ruleCacheProvider.Invoke();
            var resourceTypeName = ModelRegistry.LookupResourceFullName<T>();

            IList<Guid> result = new List<Guid>();
            items.ForEach(item =>
            {
                result.AddRange(GetCachedRuleIds(ruleCache, resourceTypeName, item.ID));
            });
            // When one rule matches several items, its ID appears only once.
            return result.Distinct();
        }

        public IDictionary<T, IEnumerable<Guid>> GetAssociatedRuleIdsMap<T>(IEnumerable<T> items) where T : IRepositoryObject
        {
            var result = new Dictionary<T, IEnumerable<Guid>>();
            var ruleCache = _ruleCacheProvider.Invoke();
            var resourceTypeName = ModelRegistry.LookupResourceFullName<T>();

            foreach (var item in items)
            {
                // Each value is a deferred query over the cache that runs when the caller
                // enumerates it. A repeated item overwrites its earlier entry.
                result[item] = GetCachedRuleIds(ruleCache, resourceTypeName, item.ID);
            }
            return result;
        }

        private static IEnumerable<Guid> GetCachedRuleIds(IRuleCache ruleCache, 
            string resourceTypeName, Guid id)
        {
            // Matches by exact string equality on "typeName_id": type name X and ID G give "X_G",
            // and a filter that differs in any character is not matched.
            return
                ruleCache.Cache.Where(
                    f =>
                        f.SourceRuleContainer.SourceRule.ResourceFilter ==
                        resourceTypeName + "_" + id).Select(x => x.SourceRuleContainer.SourceRule.ID);
        }
    }
}
