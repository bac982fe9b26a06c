// Stand-in for the maker's rule repository (Garvovex.RulesEngine.Cache), over the rule cache.
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.RulesEngine.RuleParsing;

namespace Garvovex.RulesEngine.Cache
{
    public class RuleRepository : IRuleRepository
    {
        private readonly IRuleCache _ruleCache;

        public RuleRepository(IRuleCache ruleCache)
        {
            _ruleCache = ruleCache;
        }

        public IEnumerable<ParsedRule> GetRulesForEvaluation(string resourceKey, long actions, string category, bool includeDisabled = false, long ruleContext = 0)
        {
            return _ruleCache.Cache.Where(rule =>
            {
                var container = rule.SourceRuleContainer;
                return string.Equals(container.SourceRule.Category, category, StringComparison.OrdinalIgnoreCase)
                       && (container.ActionsBitMask & actions) != 0
                       && (includeDisabled || !container.SourceRule.Disabled)
                       && (ruleContext == 0 || container.ContextBitMask == 0 || (container.ContextBitMask & ruleContext) != 0)
                       && ResourceKey.FilterMatches(container.SourceRule.ResourceFilter, resourceKey);
            }).ToList();
        }
    }
}
