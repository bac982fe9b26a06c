// Stand-in for the maker's Garvovex.RulesEngine.Cache.IRuleRepository: picks the cached rules that apply.
using System.Collections.Generic;

namespace Garvovex.RulesEngine.Cache
{
    public interface IRuleRepository
    {
        /// <summary>
        /// The rules of the category whose resource filter matches the resource key and that give at least one of
        /// the actions. Disabled rules only when includeDisabled; ruleContext 0 takes rules of every context.
        /// </summary>
        IEnumerable<ParsedRule> GetRulesForEvaluation(string resourceKey, long actions, string category, bool includeDisabled = false, long ruleContext = 0);
    }
}
