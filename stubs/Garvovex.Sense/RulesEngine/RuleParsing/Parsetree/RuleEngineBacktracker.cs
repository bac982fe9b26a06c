// Stand-in for the maker's rule backtracker (Garvovex.RulesEngine.RuleParsing.Parsetree): the condition is brought
// into or-of-ands form, negations pushed down to the comparisons; each and-group is one row, its tests on
// resource.* go to ResourceConditions, the others to UserConditions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvovex.RulesEngine.RuleParsing.Parsetree
{
    public class RuleEngineBacktracker : IRuleEngineBacktracker
    {
        private const int MaxRows = 64;

        public BacktrackedRule Backtrack(RuleParseTree ruleParseTree)
        {
            var rows = ruleParseTree.Root == null
                ? new List<List<Condition>> { new List<Condition>() }
                : Rows(ruleParseTree.Root, false);
            var resourceRows = rows.Select(row => row.Where(IsResourceCondition).ToList()).ToList();
            var resourceTypes = resourceRows
                .Select(row => row.FirstOrDefault(c => string.Equals(c.Property, GlobalsCreator.ResourceGlobal + ".resourcetype", StringComparison.OrdinalIgnoreCase) && c.Operator == "=")?.Value)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            return new BacktrackedRule
            {
                ResourceType = resourceTypes.Count == 1 ? resourceTypes[0] ?? string.Empty : string.Empty,
                ResourceConditions = resourceRows.Select(row => row.Select(StripHead).ToList()).ToList(),
                UserConditions = rows.Select(row => row.Where(c => !IsResourceCondition(c)).Select(StripHead).ToList()).ToList(),
                Message = string.Empty,
                Backtracked = true
            };
        }

        private static List<List<Condition>> Rows(RuleNode node, bool negated)
        {
            switch (node)
            {
                case NotNode not:
                    return Rows(not.Operand, !negated);
                case LogicalNode logical when logical.IsAnd != negated:
                    // and: every row of the left combined with every row of the right
                    var left = Rows(logical.Left, negated);
                    var right = Rows(logical.Right, negated);
                    if (left.Count * right.Count > MaxRows)
                        throw new InvalidOperationException("Rule has too many alternatives to backtrack");
                    return left.SelectMany(l => right.Select(r => l.Concat(r).ToList())).ToList();
                case LogicalNode logical:
                    var rows = Rows(logical.Left, negated).Concat(Rows(logical.Right, negated)).ToList();
                    if (rows.Count > MaxRows)
                        throw new InvalidOperationException("Rule has too many alternatives to backtrack");
                    return rows;
                case ComparisonNode comparison:
                    return new List<List<Condition>> { new List<Condition> { Condition(comparison, negated) } };
                case PathNode path:
                    return new List<List<Condition>> { new List<Condition> { new Condition { Property = path.ToString(), Operator = "=", Value = negated ? "false" : "true" } } };
                case ConstantNode constant:
                    return new List<List<Condition>> { new List<Condition> { new Condition { Property = string.Empty, Operator = negated ? "!" : string.Empty, Value = constant.Value } } };
                default:
                    throw new InvalidOperationException("Unknown rule element");
            }
        }

        private static Condition Condition(ComparisonNode comparison, bool negated)
        {
            if (IsResourcePath(comparison.Left) && IsResourcePath(comparison.Right))
                throw new RuleParseTreeResourceBothLeftAndRightException("A condition cannot read the resource on both sides");
            if (comparison.Operator == "like" && !(comparison.Right is ConstantNode))
                throw new RuleParseTreeLikePatternException("The pattern after 'like' must be a constant");
            if (comparison.Operator == "matches" && !(comparison.Right is ConstantNode))
                throw new RuleParseTreeMatchesPatternException("The pattern after 'matches' must be a constant");

            // The resource side is kept as the property when it stands on the right.
            var swap = IsResourcePath(comparison.Right) || comparison.Left is ConstantNode;
            var property = swap ? comparison.Right : comparison.Left;
            var value = swap ? comparison.Left : comparison.Right;
            var op = comparison.Operator;
            if (negated)
                op = op == "=" ? "!=" : op == "!=" ? "=" : "not " + op;
            return new Condition { Property = property.ToString(), Operator = op, Value = value is ConstantNode constant ? constant.Value : value.ToString() };
        }

        private static bool IsResourcePath(OperandNode operand)
        {
            return operand is PathNode path && string.Equals(path.Segments[0].Name, GlobalsCreator.ResourceGlobal, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsResourceCondition(Condition condition)
        {
            return condition.Property.StartsWith(GlobalsCreator.ResourceGlobal + ".", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>resource.stream.name becomes stream.name; user.roles stays as it is.</summary>
        private static Condition StripHead(Condition condition)
        {
            return IsResourceCondition(condition)
                ? new Condition { Property = condition.Property.Substring(GlobalsCreator.ResourceGlobal.Length + 1), Operator = condition.Operator, Value = condition.Value }
                : condition;
        }
    }
}
