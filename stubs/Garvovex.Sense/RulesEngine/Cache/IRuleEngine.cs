// Stand-in for the maker's Garvovex.RulesEngine.Cache.IRuleEngine: evaluates rules for the globals (subject,
// environment, resource, context) the caller sets up.
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.DataContracts;

namespace Garvovex.RulesEngine.Cache
{
    public interface IRuleEngine
    {
        /// <summary>The actions (of those asked for) that at least one of the rules grants.</summary>
        long AggregateRights(RulesEngineContextSettings settings, Dictionary<string, object> globals, long actions, IEnumerable<ParsedRule> rules, bool softEval = false);

        /// <summary>Item1 granted, Item2 denied because no rule covers them, Item3 denied by rules whose condition failed.</summary>
        Tuple<long, long, long> AggregateRightsExtended(RulesEngineContextSettings settings, Dictionary<string, object> globals, long actions, IEnumerable<ParsedRule> rules);

        /// <summary>One result per enabled rule that applies to the resource key and gives the action.</summary>
        IEnumerable<RulesEngineEvaluationResult> Evaluate(RulesEngineContextSettings settings, Dictionary<string, object> globals, string resourceKey, long action, bool softEval = false);

        RulesEngineEvaluationResult EvaluateRule(RulesEngineContextSettings settings, Dictionary<string, object> globals, ParsedRule rule);

        /// <summary>One result per enabled rule that applies to the resource key and gives any of the actions.</summary>
        IEnumerable<RulesEngineEvaluationResult> Audit(RulesEngineContextSettings settings, Dictionary<string, object> globals, string resourceKey, long actions);

        IEnumerable<RulesEngineEvaluationResult> Audit(RulesEngineContextSettings settings, Dictionary<string, object> globals, IEnumerable<ParsedRule> rules);
    }
}
