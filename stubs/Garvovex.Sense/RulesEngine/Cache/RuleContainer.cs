// Stand-in for the maker's Garvovex.RulesEngine.Cache.RuleContainer: a rule with the action and context bits it
// applies to.
using Garvovex.RulesEngine.Interfaces;

namespace Garvovex.RulesEngine.Cache
{
    public class RuleContainer
    {
        public RuleContainer(IRulesEngineRule sourceRule, long actionsBitMask, long contextBitMask)
        {
            SourceRule = sourceRule;
            ActionsBitMask = actionsBitMask;
            ContextBitMask = contextBitMask;
        }

        public IRulesEngineRule SourceRule { get; }

        public long ActionsBitMask { get; }

        public long ContextBitMask { get; }
    }
}
