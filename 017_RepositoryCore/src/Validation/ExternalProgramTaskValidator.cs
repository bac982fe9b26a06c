/*
 * Checks an external program task before persistence, then hands off to custom property
 * validation. Scalar fields are checked first, then the optional user and operational references
 * with their empty-ID and existence rules, then each custom property value through its own
 * validator with the same operation, and finally the custom property set as a whole. Broken rules
 * from the nested validators are yielded unchanged in the same stream as this class's own rules.
 * As an iterator, nothing runs, including repository lookups, until the caller enumerates.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

using Repository.Localization;


namespace Repository.Core.Validation
{
    internal class ExternalProgramTaskValidator : PersistenceValidator<ExternalProgramTask>
    {
        /// <summary>
        /// Validates each custom property value on its own, while the next field checks the task's
        /// custom properties as a whole.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        /// <summary>
        /// Used only for existence checks on non-empty reference IDs.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;
        private readonly IModelRepository<ExternalProgramTaskOperational> _repositoryExternalProgramTaskOperational;


        public ExternalProgramTaskValidator(
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<User> repositoryUser,
            IModelRepository<ExternalProgramTaskOperational> repositoryExternalProgramTaskOperational)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryUser = repositoryUser;
            _repositoryExternalProgramTaskOperational = repositoryExternalProgramTaskOperational;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(ExternalProgramTask entity, ValidatorPersistenceOperation operation)
        {
            // Path
            if (String.IsNullOrEmpty(entity.Path))
            {
                // A null or empty path is the only path rule; no length limit is applied.
                yield return new BrokenRule(entity, nameof(entity.Path), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "path"));
            }

            // Name
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length > 500)
            {
                // Names up to 500 characters pass and 501 yields this rule. A null or empty name
                // is caught by the next check instead, so a name yields at most one rule.
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            if (String.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            // Session timeout
            if (entity.TaskSessionTimeout < 1)
            {
                // The timeout must be at least 1, so zero is rejected as well as negative values.
                yield return new BrokenRule(entity, nameof(entity.TaskSessionTimeout), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "taskSessionTimeout"));
            }

            if (entity.TaskSessionTimeout > int.MaxValue)
            {
                yield return new BrokenRule(entity, nameof(entity.TaskSessionTimeout), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "taskSessionTimeout"));
            }

            // Max retries
            if (entity.MaxRetries < 0)
            {
                // Max retries must lie in 0 to 20 inclusive; 21 fails the check below.
                yield return new BrokenRule(entity, nameof(entity.MaxRetries), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxRetries"));
            }

            if (entity.MaxRetries > 20)
            {
                yield return new BrokenRule(entity, nameof(entity.MaxRetries), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxRetries"));
            }

            // Garvovex user
            if (entity.GarvovexUser != null && entity.GarvovexUser.ID == Guid.Empty)
            {
                // The Garvovex user is optional. An empty ID is reported, and the existence lookup
                // below runs only for non-empty IDs.
                yield return new BrokenRule(entity, nameof(entity.GarvovexUser), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "garvovexUser with EMPTY GuID"));
            }

            if (entity.GarvovexUser != null && entity.GarvovexUser.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.GarvovexUser.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.GarvovexUser), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "garvovexUser with NonExisting GuID: " + entity.GarvovexUser.ID));
            }

            // Operational
            if (entity.Operational != null && entity.Operational.ID == Guid.Empty)
            {
                // The operational reference is optional like the user: null passes, an empty ID
                // yields this rule, and only a non-empty ID is looked up.
                yield return new BrokenRule(entity, nameof(entity.Operational), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "operational with EMPTY GuID"));
            }

            if (entity.Operational != null && entity.Operational.ID != Guid.Empty && !_repositoryExternalProgramTaskOperational.ExistsByID(entity.Operational.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.Operational), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "operational with NonExisting GuID: " + entity.Operational.ID));
            }

            // Validating CustomProperties
            foreach (var customProperty in entity.CustomProperties)
            {
                // CustomProperties must not be null, or the loop throws when enumeration reaches
                // it, after the earlier rules were already yielded. Each value's rules come back
                // through the out parameter and are then passed on one by one.
                _validatorCustomProperties.ValidatePersistence(customProperty, operation, out var brokenRulesCustomProperty);

                foreach (var brokenRule in brokenRulesCustomProperty)
                {
                    yield return brokenRule;
                }
            }

            // Validating entity.CustomProperties
            foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties<ExternalProgramTask>(entity))
            {
                // This runs after every individual value is checked, so rules for single values
                // come before rules about the collection as a whole.
                yield return brokenRule;
            }
        }
    }
}
