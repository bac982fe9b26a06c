// Stand-in for the maker's Garvovex.RulesEngine.DataContracts.RulesEngineEvaluationState: how the evaluation of
// one rule went. Pass (also named Success and Ok) = the condition was evaluated, whatever its value;
// Fail = the rule could not be parsed or evaluated; Unknown = not evaluated.
namespace Garvovex.RulesEngine.DataContracts
{
    public enum RulesEngineEvaluationState
    {
        Unknown = 0,
        Pass = 1,
        Fail = 2,
        Success = Pass,
        Ok = Pass
    }
}
