/*
 * Accepts every BinarySyncRuleEvaluation. The iterator ends at once, so persistence validation
 * yields an empty sequence and never reads the entity.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class BinarySyncRuleEvaluationValidator : PersistenceValidator<BinarySyncRuleEvaluation>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(BinarySyncRuleEvaluation entity,
            ValidatorPersistenceOperation operation)
        {
            yield break;
        }
    }
}
