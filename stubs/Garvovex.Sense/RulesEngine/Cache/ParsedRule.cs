// Stand-in for the maker's Garvovex.RulesEngine.Cache.ParsedRule: a rule with its parsed condition, or the error
// that kept it from parsing.
using System;
using Garvovex.RulesEngine.RuleParsing.Parsetree;

namespace Garvovex.RulesEngine.Cache
{
    public class ParsedRule
    {
        public ParsedRule(RuleContainer sourceRuleContainer, RuleParseTree parseTree, Exception parseError)
        {
            SourceRuleContainer = sourceRuleContainer;
            ParseTree = parseTree;
            ParseError = parseError;
        }

        public RuleContainer SourceRuleContainer { get; }

        /// <summary>Null when the rule text did not parse.</summary>
        public RuleParseTree ParseTree { get; }

        public Exception ParseError { get; }
    }
}
