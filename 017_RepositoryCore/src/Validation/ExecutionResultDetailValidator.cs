/*
 * Accepts every execution result detail: ValidatePersistence ends with yield break, so it returns
 * an empty sequence of broken rules for any entity and operation.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;


namespace Repository.Core.Validation
{
    internal class ExecutionResultDetailValidator : PersistenceValidator<ExecutionResultDetail>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ExecutionResultDetail entity, ValidatorPersistenceOperation operation)
        {
            yield break;
        }
    }
}
