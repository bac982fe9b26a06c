/*
 * Converts between the domain rule-context enum and the engine's long bit mask. It also wraps
 * system rules in engine rule containers and maps engine evaluation states onto domain states.
 */
using System;
using System.Diagnostics;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.DataContracts;
using Repository.Domain.Model;

namespace Repository.Core.Security.RulesEngine
{
    public static class RulesEngineExtension
    {
        // Both the QRS (GARVORA) and Garvovex Sense can be specified the pipe (|) operator
        // In this case, the enum value will be an non-defined enum value.
        // So these are extension methods to broaden the scope of definition.
        public const long BOTH_GARVOVEX_SENSE_AND_GARVORA_BIT_MASK = 3L;

        public static RuleContainer ToRuleContainer(this SystemRule systemRule)
        {
            // The container gets the bit-mask form of the rule's context, so the combined context
            // becomes 3.
            return new RuleContainer(systemRule, systemRule.Actions, systemRule.RuleContext.MapSecurityRulesContext());
        }

        public static long MapSecurityRulesContext(this RuleContextEnum ruleContextEnum)
        {
            // Only the combined value is remapped; any other member is cast to its numeric value
            // unchanged.
            return ruleContextEnum == RuleContextEnum.BothGarvovexSenseAndGARVORA ? BOTH_GARVOVEX_SENSE_AND_GARVORA_BIT_MASK : (long)ruleContextEnum;
        }

        public static RuleContextEnum MapSecurityRulesContext(this long bitmask)
        {
            // Any mask with both low bits set maps to the combined value: 3 and 7 both do.
            // Otherwise the raw number is cast back whole, so 5 becomes enum value 5, not 1.
            return (long)(bitmask & BOTH_GARVOVEX_SENSE_AND_GARVORA_BIT_MASK) == BOTH_GARVOVEX_SENSE_AND_GARVORA_BIT_MASK ? RuleContextEnum.BothGarvovexSenseAndGARVORA : (RuleContextEnum)bitmask;
        }

        public static EvaluationStateEnum MapEvaluationState(
            this RulesEngineEvaluationState rulesEngineRulesEngineEvaluationState)
        {
            switch (rulesEngineRulesEngineEvaluationState)
            {
                case RulesEngineEvaluationState.Fail:
                    return EvaluationStateEnum.Fail;
                case RulesEngineEvaluationState.Pass:
                    return EvaluationStateEnum.Pass;
                case RulesEngineEvaluationState.Unknown:
                    return EvaluationStateEnum.Unknown;
                // An unlisted state signals a debugger break and then throws
                // ArgumentOutOfRangeException.
                default:
                    Debugger.Break();
                    throw new ArgumentOutOfRangeException("rulesEngineRulesEngineEvaluationState",
                        rulesEngineRulesEngineEvaluationState, null);
            }
        }
    }
}
