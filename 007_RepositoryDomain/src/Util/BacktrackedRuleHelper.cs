/*
 * Extension methods that turn a rules engine BacktrackedRule and its conditions into the
 * repository model types.
 */
using System.Linq;
using Garvovex.RulesEngine;
using Repository.Domain.Model;

namespace Repository.Domain.Util
{
    public static class BacktrackedRuleHelper
    {
        /// <summary>
        /// Fully qualified names are needed because both imported namespaces define
        /// BacktrackedRule. Each condition row is converted item by item and made into a list, so
        /// two rows of three conditions become a Matrix built from two lists of three
        /// RuleConditions.
        /// </summary>
        public static Model.BacktrackedRule Convert(this Garvovex.RulesEngine.BacktrackedRule backtrackedRule)
        {
            return new Model.BacktrackedRule
            {
                ResourceType = backtrackedRule.ResourceType,
                ResourceConditions = new Matrix<RuleCondition>(backtrackedRule.ResourceConditions.Select(x => x.Select(y => y.Convert()).ToList())),
                UserConditions = new Matrix<RuleCondition>(backtrackedRule.UserConditions.Select(x => x.Select(y => y.Convert()).ToList())),
                Message = backtrackedRule.Message,
                Backtracked = backtrackedRule.Backtracked
            };
        }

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
