/*
 * Checks an UserSyncTaskOperational before it is persisted. Its LastExecutionResult reference may
 * be null. If it is set, its ID must be non-empty and must exist in the ExecutionResult
 * repository.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using System;

namespace Repository.Core.Validation
{
    internal class UserSyncTaskOperationalValidator : PersistenceValidator<UserSyncTaskOperational>
    {
        private readonly IModelRepository<ExecutionResult> _repositoryExecutionResult;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(UserSyncTaskOperational entity, ValidatorPersistenceOperation operation)
        {
            if (entity.LastExecutionResult != null && entity.LastExecutionResult.ID == new Guid())
                yield return new BrokenRule(entity, nameof(entity.LastExecutionResult), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "lastExecutionResult with EMPTY GuID" }));

            // Limited to non-empty IDs, so an empty ID yields only the rule above and no lookup
            // happens. The message includes the ID that was not found.
            if (entity.LastExecutionResult != null && entity.LastExecutionResult.ID != new Guid() && !_repositoryExecutionResult.ExistsByID(entity.LastExecutionResult.ID))
                yield return new BrokenRule(entity, nameof(entity.LastExecutionResult), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "lastExecutionResult with NonExisting GuID: " + entity.LastExecutionResult.ID }));
        }

        /// <summary>
        /// The repository is used only for the existence lookup.
        /// </summary>
        public UserSyncTaskOperationalValidator(IModelRepository<ExecutionResult> repositoryExecutionResult)
        {
            _repositoryExecutionResult = repositoryExecutionResult;
        }
    }
}
