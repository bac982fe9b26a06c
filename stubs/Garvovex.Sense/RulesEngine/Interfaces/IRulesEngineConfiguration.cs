// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IRulesEngineConfiguration: the switches the rule parser
// and evaluator read.
namespace Garvovex.RulesEngine.Interfaces
{
    public interface IRulesEngineConfiguration
    {
        /// <summary>False: the pattern after "matches" must be a string constant.</summary>
        bool SupportNonConstantMatchesPatterns { get; set; }

        /// <summary>False: the pattern after "like" must be a string constant.</summary>
        bool SupportNonConstantLikePatterns { get; set; }

        bool IsMatchesCaseSensitive { get; set; }
    }
}
