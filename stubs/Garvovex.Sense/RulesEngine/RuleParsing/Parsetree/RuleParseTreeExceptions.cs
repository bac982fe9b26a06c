// Stand-in for the maker's parse tree errors (Garvovex.RulesEngine.RuleParsing.Parsetree): rule forms that the
// configuration or the backtracker does not take.
using System;

namespace Garvovex.RulesEngine.RuleParsing.Parsetree
{
    /// <summary>The pattern after "like" is no string constant.</summary>
    public class RuleParseTreeLikePatternException : Exception
    {
        public RuleParseTreeLikePatternException(string message) : base(message)
        {
        }
    }

    /// <summary>The pattern after "matches" is no string constant.</summary>
    public class RuleParseTreeMatchesPatternException : Exception
    {
        public RuleParseTreeMatchesPatternException(string message) : base(message)
        {
        }
    }

    /// <summary>A comparison reads the resource on both of its sides.</summary>
    public class RuleParseTreeResourceBothLeftAndRightException : Exception
    {
        public RuleParseTreeResourceBothLeftAndRightException(string message) : base(message)
        {
        }
    }
}
