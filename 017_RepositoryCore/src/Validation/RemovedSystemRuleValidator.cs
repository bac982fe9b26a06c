/*
 * Accepts every RemovedSystemRule: its validation yields no broken rules for any operation.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class RemovedSystemRuleValidator : PersistenceValidator<RemovedSystemRule>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(RemovedSystemRule entity, ValidatorPersistenceOperation operation)
        {
            // This is an empty iterator, so callers always get an empty sequence rather than null.
            yield break;
        }
    }
}
