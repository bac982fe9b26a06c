// Stand-in for the maker's rule cache (Garvovex.RulesEngine.Cache): rules are parsed once when they enter the cache.
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.RulesEngine.RuleParsing;
using Garvovex.RulesEngine.RuleParsing.Parsetree;

namespace Garvovex.RulesEngine.Cache
{
    public class RuleCache : IRuleCache
    {
        private readonly IRuleParser _ruleParser;
        private readonly object _lock = new object();
        private Dictionary<Guid, ParsedRule> _rules = new Dictionary<Guid, ParsedRule>();

        public RuleCache(IRuleParser ruleParser)
        {
            _ruleParser = ruleParser;
        }

        public IEnumerable<ParsedRule> Cache
        {
            get { lock (_lock) return _rules.Values.ToList(); }
        }

        public IEnumerable<string> RoleCache
        {
            get
            {
                return Cache.Where(rule => rule.ParseTree != null)
                    .SelectMany(rule => ComparedRoles(rule.ParseTree.Root))
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToList();
            }
        }

        public DateTime ModifiedDate { get; private set; } = DateTime.UtcNow;

        public void Initialize(List<RuleContainer> rules)
        {
            var parsed = rules.Select(_ruleParser.GetParsedRule).ToDictionary(rule => rule.SourceRuleContainer.SourceRule.ID);
            lock (_lock)
            {
                _rules = parsed;
                ModifiedDate = DateTime.UtcNow;
            }
        }

        public void AddRule(RuleContainer rule)
        {
            UpdateRule(rule);
        }

        public void UpdateRule(RuleContainer rule)
        {
            var parsed = _ruleParser.GetParsedRule(rule);
            lock (_lock)
            {
                _rules[rule.SourceRule.ID] = parsed;
                ModifiedDate = DateTime.UtcNow;
            }
        }

        public void DeleteRule(Guid ruleId)
        {
            lock (_lock)
            {
                _rules.Remove(ruleId);
                ModifiedDate = DateTime.UtcNow;
            }
        }

        /// <summary>String constants compared (=, !=, like) with a path ending in "roles".</summary>
        private static IEnumerable<string> ComparedRoles(RuleNode node)
        {
            switch (node)
            {
                case LogicalNode logical:
                    return ComparedRoles(logical.Left).Concat(ComparedRoles(logical.Right));
                case NotNode not:
                    return ComparedRoles(not.Operand);
                case ComparisonNode comparison:
                    var roles = new List<string>();
                    if (IsRolesPath(comparison.Left) && comparison.Right is ConstantNode right) roles.Add(right.Value);
                    if (IsRolesPath(comparison.Right) && comparison.Left is ConstantNode left) roles.Add(left.Value);
                    return roles;
                default:
                    return Enumerable.Empty<string>();
            }
        }

        private static bool IsRolesPath(OperandNode operand)
        {
            return operand is PathNode path && path.Segments.Count > 1 &&
                   string.Equals(path.Segments.Last().Name, "roles", StringComparison.OrdinalIgnoreCase);
        }
    }
}
