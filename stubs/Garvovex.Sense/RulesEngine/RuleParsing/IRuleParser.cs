// Stand-in for the maker's Garvovex.RulesEngine.RuleParsing.IRuleParser.
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.RuleParsing.Parsetree;

namespace Garvovex.RulesEngine.RuleParsing
{
    public interface IRuleParser
    {
        /// <summary>Parses a rule condition; throws Piglet's LexerException or ParseException on bad syntax.</summary>
        RuleParseTree Parse(string rule);

        /// <summary>Parses the rule of a container; a syntax error is kept in the result, not thrown.</summary>
        ParsedRule GetParsedRule(RuleContainer ruleContainer);
    }
}
