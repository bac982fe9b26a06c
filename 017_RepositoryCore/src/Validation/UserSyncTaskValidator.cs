/*
 * Validates a UserSyncTask before it is persisted. It checks name length and presence, the ranges
 * of timeout and retries, a required user directory that must exist and an optional operational
 * record that must exist. Custom properties come last: each value is checked individually, then
 * the whole task goes to an entity-level custom property check. Every failed check yields its own
 * rule, lazily, as the caller enumerates the result.
 */
using System;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using System.Collections.Generic;

namespace Repository.Core.Validation
{
    internal class UserSyncTaskValidator : PersistenceValidator<UserSyncTask>
    {
        /// <summary>
        /// Validates each CustomPropertyValue individually, with the same persistence operation as
        /// the task.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        /// <summary>
        /// Receives the whole task rather than single values.
        /// </summary>
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<UserDirectory> _repositoryUserDirectory;
        private readonly IModelRepository<UserSyncTaskOperational> _repositoryUserSyncTaskOperational;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(UserSyncTask entity, ValidatorPersistenceOperation operation)
        {
            // Name is capped at 500 characters. A null or empty name is reported only by the next
            // check, so each name problem gives one rule.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 500)
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));

            if (string.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));

            // TaskSessionTimeout must be at least 1, so 0 or a negative value is rejected.
            if (entity.TaskSessionTimeout < 1)
                yield return new BrokenRule(entity, nameof(entity.TaskSessionTimeout), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "taskSessionTimeout" }));

            if (entity.TaskSessionTimeout > int.MaxValue)
                yield return new BrokenRule(entity, nameof(entity.TaskSessionTimeout), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "taskSessionTimeout" }));

            // MaxRetries must lie within 0 to 20 inclusive. For example, 20 passes and 21 fails
            // the following check.
            if (entity.MaxRetries < 0)
                yield return new BrokenRule(entity, nameof(entity.MaxRetries), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "maxRetries" }));

            if (entity.MaxRetries > 20)
                yield return new BrokenRule(entity, nameof(entity.MaxRetries), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "maxRetries" }));

            // UserDirectory is required, unlike Operational: a null reference or an empty ID both
            // fail here.
            if (entity.UserDirectory == null || entity.UserDirectory.ID == new Guid())
                yield return new BrokenRule(entity, nameof(entity.UserDirectory), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "userDirectory" }));

            // Runs only after the required check passes, so a missing directory produces one rule
            // and the repository is never asked about an empty ID.
            if (entity.UserDirectory != null && entity.UserDirectory.ID != new Guid() 
                && !_repositoryUserDirectory.ExistsByID(entity.UserDirectory.ID))
                yield return new BrokenRule(entity, nameof(entity.UserDirectory), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "userDirectory with NonExisting GuID: " + entity.UserDirectory.ID }));



            //Operational
            if (entity.Operational != null && entity.Operational.ID == new Guid())
                yield return new BrokenRule(entity, nameof(entity.Operational), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "operational with EMPTY GuID" }));

            // A null Operational is allowed, and an empty ID is already reported above, so only a
            // real ID is looked up.
            if (entity.Operational != null && entity.Operational.ID != new Guid() && !_repositoryUserSyncTaskOperational.ExistsByID(entity.Operational.ID))
                yield return new BrokenRule(entity, nameof(entity.Operational), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "operational with NonExisting GuID: " + entity.Operational.ID }));

            //CustomProperties
            foreach (var customProperty in entity.CustomProperties)
            {
                // The per-value validator returns its rules through the out parameter. The next
                // line passes them on, so they appear in the task's own rule sequence.
                _validatorCustomProperties.ValidatePersistence(customProperty, operation, out IEnumerable<IBrokenRule> brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }

            // Runs after every single value has been checked, so entity-level custom property
            // rules come last in the sequence.
            foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity)) yield return brokenRule;
        }

        /// <summary>
        /// Stores the four collaborators unchanged. Nothing is validated or called until the rule
        /// sequence is enumerated.
        /// </summary>
        public UserSyncTaskValidator(
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<UserDirectory> repositoryUserDirectory,
            IModelRepository<UserSyncTaskOperational> repositoryUserSyncTaskOperational)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryUserDirectory = repositoryUserDirectory;
            _repositoryUserSyncTaskOperational = repositoryUserSyncTaskOperational;
        }
    }
}
