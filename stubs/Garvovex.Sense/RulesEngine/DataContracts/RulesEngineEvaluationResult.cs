// Stand-in for the maker's Garvovex.RulesEngine.DataContracts.RulesEngineEvaluationResult: the outcome of one rule
// for one subject and resource.
using Garvovex.RulesEngine.Cache;

namespace Garvovex.RulesEngine.DataContracts
{
    public class RulesEngineEvaluationResult
    {
        public RuleContainer RuleContainer { get; set; }

        /// <summary>True when the condition held, so the rule grants its actions.</summary>
        public bool Allowed { get; set; }

        public RulesEngineEvaluationState RulesEngineEvaluationState { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>Character position in the rule text where parsing or evaluation failed.</summary>
        public int ErrorAt { get; set; }
    }
}
