/*
 * Validates a ReloadTask before persistence. It yields BrokenRules in a fixed order: field ranges
 * for Name, TaskSessionTimeout and MaxRetries; then the required App reference and the optional
 * Operational reference, each resolved through its own injected repository; then the rules from
 * validating each CustomPropertyValue; and last the rules from ICustomPropertiesValidator for the
 * task as a whole. As an iterator, ValidatePersistence performs repository lookups and nested
 * validation only as the caller enumerates, and a caller that stops early skips the remaining
 * checks.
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
    internal class ReloadTaskValidator : PersistenceValidator<ReloadTask>
    {
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<App> _repositoryApp;
        private readonly IModelRepository<ReloadTaskOperational> _repositoryReloadTaskOperational;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(ReloadTask entity, ValidatorPersistenceOperation operation)
        {
            // A name longer than 500 characters fails. This and the empty-name check below can
            // never both hold, so Name yields at most one rule, and both report the same message.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 500)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            // The timeout must be at least 1: a value of 0 yields one "TaskSessionTimeout" rule.
            if (entity.TaskSessionTimeout < 1)
            {
                yield return new BrokenRule(entity, "TaskSessionTimeout", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "taskSessionTimeout"));
            }

            if (entity.TaskSessionTimeout > int.MaxValue)
            {
                yield return new BrokenRule(entity, "TaskSessionTimeout", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "taskSessionTimeout"));
            }

            // Retries must fall in 0 to 20 inclusive. For example, 20 passes, 21 fails the upper
            // check and -1 fails the lower one, each giving a single rule.
            if (entity.MaxRetries < 0)
            {
                yield return new BrokenRule(entity, "MaxRetries", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxRetries"));
            }

            if (entity.MaxRetries > 20)
            {
                yield return new BrokenRule(entity, "MaxRetries", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxRetries"));
            }

            // App is required: both a null reference and one carrying the default Guid fail here,
            // without reaching the repository.
            if (entity.App == null || entity.App.ID == new System.Guid())
            {
                yield return new BrokenRule(entity, "App", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app"));
            }

            // This condition runs only for references that passed the check above, so an App
            // yields at most one rule. The ID that App's ExistsByID rejects is put in the message.
            if (entity.App != null && entity.App.ID != new System.Guid() && !_repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, "App", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID));
            }

            // Unlike App, Operational may be null. Only a present reference with a default ID, or
            // one unknown to the ReloadTaskOperational repository, is reported.
            if (entity.Operational != null && entity.Operational.ID == new System.Guid())
            {
                yield return new BrokenRule(entity, "Operational", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "operational with EMPTY GuID"));
            }

            if (entity.Operational != null && entity.Operational.ID != new System.Guid() && !_repositoryReloadTaskOperational.ExistsByID(entity.Operational.ID))
            {
                yield return new BrokenRule(entity, "Operational", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "operational with NonExisting GuID: " + entity.Operational.ID));
            }

            // The out variable is refilled for each custom property value, and that value's rules
            // are passed through before the next value is validated.
            IEnumerable<IBrokenRule> brokenRulesCustomProperties;
            foreach (var customPropertyValue in entity.CustomProperties)
            {
                _validatorCustomProperties.ValidatePersistence(customPropertyValue, operation, out brokenRulesCustomProperties);
                foreach (var brokenRuleCustomProperties in brokenRulesCustomProperties)
                {
                    yield return brokenRuleCustomProperties;
                }
            }

            // Checks spanning the task's whole set of custom properties come after the per-value
            // rules, so they appear last in the sequence.
            foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
            {
                yield return brokenRule;
            }
        }

        public ReloadTaskValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<App> repositoryApp,
            IModelRepository<ReloadTaskOperational> repositoryReloadTaskOperational)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryApp = repositoryApp;
            _repositoryReloadTaskOperational = repositoryReloadTaskOperational;
        }
    }
}
