// Stand-in for the maker's Garvovex.RulesEngine.Cache.IRuleCache: the parsed system rules kept in memory.
using System;
using System.Collections.Generic;

namespace Garvovex.RulesEngine.Cache
{
    public interface IRuleCache
    {
        IEnumerable<ParsedRule> Cache { get; }

        /// <summary>The role names rules compare user.roles with.</summary>
        IEnumerable<string> RoleCache { get; }

        DateTime ModifiedDate { get; }

        void Initialize(List<RuleContainer> rules);

        void AddRule(RuleContainer rule);

        void UpdateRule(RuleContainer rule);

        void DeleteRule(Guid ruleId);
    }
}
