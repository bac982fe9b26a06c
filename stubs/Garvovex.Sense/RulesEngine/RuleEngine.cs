// Stand-in for the maker's rules engine (Garvovex.RulesEngine.RuleEngine): evaluates parsed rules with
// RuleEvaluator and combines their actions.
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.RulesEngine.RuleParsing;
using Piglet.Lexer;
using Piglet.Parser;

namespace Garvovex.RulesEngine
{
    public class RuleEngine : IRuleEngine
    {
        private readonly IRuleRepository _ruleRepository;
        private readonly IRulesEngineConfiguration _configuration;

        public RuleEngine(IRuleRepository ruleRepository)
        {
            _ruleRepository = ruleRepository;
        }

        public RuleEngine(IRuleRepository ruleRepository, IRulesEngineConfiguration configuration)
        {
            _ruleRepository = ruleRepository;
            _configuration = configuration;
        }

        public long AggregateRights(RulesEngineContextSettings settings, Dictionary<string, object> globals, long actions, IEnumerable<ParsedRule> rules, bool softEval = false)
        {
            long granted = 0;
            foreach (var rule in rules)
            {
                var ruleActions = rule.SourceRuleContainer.ActionsBitMask & actions;
                // A rule is evaluated only when it could still add an action.
                if ((ruleActions & ~granted) == 0 || rule.SourceRuleContainer.SourceRule.Disabled)
                    continue;
                if (Evaluate(settings, globals, rule, softEval, 0).Allowed)
                    granted |= ruleActions;
            }
            return granted;
        }

        public Tuple<long, long, long> AggregateRightsExtended(RulesEngineContextSettings settings, Dictionary<string, object> globals, long actions, IEnumerable<ParsedRule> rules)
        {
            long granted = 0, covered = 0;
            foreach (var rule in rules.Where(r => !r.SourceRuleContainer.SourceRule.Disabled))
            {
                var ruleActions = rule.SourceRuleContainer.ActionsBitMask & actions;
                if (ruleActions == 0)
                    continue;
                covered |= ruleActions;
                if ((ruleActions & ~granted) != 0 && Evaluate(settings, globals, rule, false, 0).Allowed)
                    granted |= ruleActions;
            }
            return Tuple.Create(granted, actions & ~covered, covered & ~granted);
        }

        public IEnumerable<RulesEngineEvaluationResult> Evaluate(RulesEngineContextSettings settings, Dictionary<string, object> globals, string resourceKey, long action, bool softEval = false)
        {
            foreach (var rule in _ruleRepository.GetRulesForEvaluation(resourceKey, action, settings.Category, false, RuleEvaluator.Context(globals)))
            {
                yield return Evaluate(settings, globals, rule, softEval, 0);
            }
        }

        public RulesEngineEvaluationResult EvaluateRule(RulesEngineContextSettings settings, Dictionary<string, object> globals, ParsedRule rule)
        {
            return Evaluate(settings, globals, rule, false, 0);
        }

        public IEnumerable<RulesEngineEvaluationResult> Audit(RulesEngineContextSettings settings, Dictionary<string, object> globals, string resourceKey, long actions)
        {
            return Audit(settings, globals, _ruleRepository.GetRulesForEvaluation(resourceKey, actions, settings.Category, false, RuleEvaluator.Context(globals)));
        }

        public IEnumerable<RulesEngineEvaluationResult> Audit(RulesEngineContextSettings settings, Dictionary<string, object> globals, IEnumerable<ParsedRule> rules)
        {
            return rules.Select(rule => Evaluate(settings, globals, rule, false, 0)).ToList();
        }

        internal RulesEngineEvaluationResult Evaluate(RulesEngineContextSettings settings, Dictionary<string, object> globals, ParsedRule rule, bool softEval, int depth)
        {
            var result = new RulesEngineEvaluationResult { RuleContainer = rule.SourceRuleContainer };
            if (rule.ParseError != null)
            {
                result.RulesEngineEvaluationState = RulesEngineEvaluationState.Fail;
                result.ErrorMessage = rule.ParseError.Message;
                result.ErrorAt = rule.ParseError is ParseException parseError ? parseError.LexerState.CurrentLine.Length
                    : rule.ParseError is LexerException lexerError ? lexerError.LineContents.Length : 0;
                return result;
            }

            try
            {
                var evaluator = new RuleEvaluator(this, _ruleRepository, settings, globals, softEval, depth,
                    _configuration == null || _configuration.IsMatchesCaseSensitive);
                result.Allowed = evaluator.Evaluate(rule.ParseTree.Root);
                result.RulesEngineEvaluationState = RulesEngineEvaluationState.Pass;
            }
            catch (RuleEvaluationException e)
            {
                result.RulesEngineEvaluationState = RulesEngineEvaluationState.Fail;
                result.ErrorMessage = e.Message;
                result.ErrorAt = e.Position;
            }
            catch (Exception e)
            {
                // A property getter or a lookup that fails fails this rule only.
                result.RulesEngineEvaluationState = RulesEngineEvaluationState.Fail;
                result.ErrorMessage = (e.InnerException ?? e).Message;
            }
            return result;
        }
    }
}
