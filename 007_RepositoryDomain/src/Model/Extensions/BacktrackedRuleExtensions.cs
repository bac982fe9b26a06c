/*
 * Maps rules-engine backtracked rules and their conditions into the model's own BacktrackedRule
 * and RuleCondition types.
 */
using Garvovex.RulesEngine;
using Repository.Domain.Model;
using System.Linq;

namespace Repository.Domain.Model.Extensions
{
    public static class BacktrackedRuleExtensions
    {
        public static BacktrackedRule Convert(this Garvovex.RulesEngine.BacktrackedRule backtrackedRule)
        {
            // Each condition matrix is rebuilt row by row, converting every Condition with the
            // overload below into new lists, so the result shares no collections with the input.
            return new BacktrackedRule
            {
                ResourceType = backtrackedRule.ResourceType,
                ResourceConditions = new Matrix<RuleCondition>(backtrackedRule.ResourceConditions.Select(x => x.Select(y => y.Convert()).ToList()).ToList()),
                UserConditions = new Matrix<RuleCondition>(backtrackedRule.UserConditions.Select(x => x.Select(y => y.Convert()).ToList()).ToList()),
                Message = backtrackedRule.Message,
                Backtracked = backtrackedRule.Backtracked
            };
        }

        /// <summary>
        /// Copies Property, Operator and Value one to one.
        /// </summary>
        public static RuleCondition Convert(this Condition condition)
        {
            return new RuleCondition
            {
                Property = condition.Property,
                Operator = condition.Operator,
                Value = condition.Value
            };
        }
    }
}
