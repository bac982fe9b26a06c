/*
 * Checks an ExternalProgramTaskOperational before it is persisted, looking only at its
 * LastExecutionResult reference. A null reference passes. A reference with the default Guid, or
 * one whose ID the injected ExecutionResult repository rejects through ExistsByID, yields a
 * BrokenRule on "LastExecutionResult". Because ValidatePersistence is an iterator, the checks and
 * the repository lookup run only while the caller enumerates the result.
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
    internal class ExternalProgramTaskOperationalValidator : PersistenceValidator<ExternalProgramTaskOperational>
    {
        private readonly IModelRepository<ExecutionResult> _repositoryExecutionResult;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(ExternalProgramTaskOperational entity, ValidatorPersistenceOperation operation)
        {

            // The default-Guid case is reported here on its own, and the next condition excludes
            // it, so one reference yields at most one rule.
            if (entity.LastExecutionResult != null && entity.LastExecutionResult.ID == new System.Guid())
            {
                yield return new BrokenRule(entity, "LastExecutionResult", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "lastExecutionResult with EMPTY GuID"));
            }

            // ExistsByID is reached only for a non-null reference with a non-default ID. The
            // failing ID is appended to the message so the rule names the unresolved reference.
            if (entity.LastExecutionResult != null && entity.LastExecutionResult.ID != new System.Guid() && !_repositoryExecutionResult.ExistsByID(entity.LastExecutionResult.ID))
            {
                yield return new BrokenRule(entity, "LastExecutionResult", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "lastExecutionResult with NonExisting GuID: " + entity.LastExecutionResult.ID));
            }
        }

        public ExternalProgramTaskOperationalValidator(IModelRepository<ExecutionResult> repositoryExecutionResult)
        {
            _repositoryExecutionResult = repositoryExecutionResult;
        }
    }
}
