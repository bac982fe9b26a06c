/*
 * Validates a ReloadTaskOperational for persistence by checking its optional LastExecutionResult
 * link. Leaving the link null is allowed. A link holding the default Guid, or an ID for which the
 * ExecutionResult repository's ExistsByID returns false, produces a "LastExecutionResult"
 * BrokenRule. Rules are produced lazily, so nothing is checked until the returned sequence is
 * enumerated.
 */
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Garvovex.Sense.Common;
using System.Collections.Generic;

namespace Repository.Core.Validation
{
    internal class ReloadTaskOperationalValidator : PersistenceValidator<ReloadTaskOperational>
    {
        private readonly IModelRepository<ExecutionResult> _repositoryExecutionResult;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(ReloadTaskOperational entity, ValidatorPersistenceOperation operation)
        {

            // A default ID is caught before any repository lookup, which the following condition
            // explicitly skips for that value.
            if (entity.LastExecutionResult != null && entity.LastExecutionResult.ID == new System.Guid())
            {
                yield return new BrokenRule(entity, "LastExecutionResult", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "lastExecutionResult with EMPTY GuID"));
            }

            // The two conditions are mutually exclusive on the ID, so at most one rule is yielded
            // for this property. The unresolved ID is included in the message text.
            if (entity.LastExecutionResult != null && entity.LastExecutionResult.ID != new System.Guid() && !_repositoryExecutionResult.ExistsByID(entity.LastExecutionResult.ID))
            {
                yield return new BrokenRule(entity, "LastExecutionResult", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "lastExecutionResult with NonExisting GuID: " + entity.LastExecutionResult.ID));
            }
        }

        public ReloadTaskOperationalValidator(IModelRepository<ExecutionResult> repositoryExecutionResult)
        {
            _repositoryExecutionResult = repositoryExecutionResult;
        }
    }
}
