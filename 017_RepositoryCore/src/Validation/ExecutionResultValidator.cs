/*
 * Accepts every execution result: the iterator ends at once, so persistence validation returns no
 * broken rules for any entity or operation.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;


namespace Repository.Core.Validation
{
    internal class ExecutionResultValidator : PersistenceValidator<ExecutionResult>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ExecutionResult entity, ValidatorPersistenceOperation operation)
        {
            yield break;
        }
    }
}
