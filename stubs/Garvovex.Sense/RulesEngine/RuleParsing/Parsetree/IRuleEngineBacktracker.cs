// Stand-in for the maker's Garvovex.RulesEngine.RuleParsing.Parsetree.IRuleEngineBacktracker: breaks a parsed rule
// down into rows of resource and user conditions for the rule editor.
namespace Garvovex.RulesEngine.RuleParsing.Parsetree
{
    public interface IRuleEngineBacktracker
    {
        BacktrackedRule Backtrack(RuleParseTree ruleParseTree);
    }
}
