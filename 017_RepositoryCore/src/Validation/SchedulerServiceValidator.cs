/*
 * Validates a SchedulerService before persistence. It resolves the required
 * ServerNodeConfiguration reference through its repository and requires Settings. It then adds
 * rules from three injected validators in this order: each CustomPropertyValue, the Settings
 * object, and the service's custom properties as a whole. The method is an iterator, so repository
 * lookups and nested validation run only as the caller enumerates. The order of the yield blocks
 * fixes the order of the rules returned.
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
    internal class SchedulerServiceValidator : PersistenceValidator<SchedulerService>
    {
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly IEntityValidator<SchedulerServiceSettings> _validatorSettings;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<ServerNodeConfiguration> _repositoryServerNodeConfiguration;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(SchedulerService entity, ValidatorPersistenceOperation operation)
        {
            // A null reference and one with the default Guid are both rejected without touching
            // the repository.
            if (entity.ServerNodeConfiguration == null || entity.ServerNodeConfiguration.ID == new System.Guid())
            {
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration"));
            }

            // This is reached only for a non-default ID. When ExistsByID returns false, the ID is
            // included in the message, so the two ServerNodeConfiguration checks give at most one
            // rule.
            if (entity.ServerNodeConfiguration != null && entity.ServerNodeConfiguration.ID != new System.Guid() && !_repositoryServerNodeConfiguration.ExistsByID(entity.ServerNodeConfiguration.ID))
            {
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration with NonExisting GuID: " + entity.ServerNodeConfiguration.ID));
            }

            // A missing Settings object is reported once here, and its nested validation further
            // down is skipped.
            if (entity.Settings == null)
            {
                yield return new BrokenRule(entity, "Settings", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "settings"));
            }

            // This variable receives each nested validator's rules through an out parameter. It is
            // reused below for the Settings results.
            IEnumerable<IBrokenRule> brokenRulesCustomProperties;
            foreach (var customPropertyValue in entity.CustomProperties)
            {
                _validatorCustomProperties.ValidatePersistence(customPropertyValue, operation, out brokenRulesCustomProperties);
                foreach (var brokenRuleCustomProperties in brokenRulesCustomProperties)
                {
                    yield return brokenRuleCustomProperties;
                }
            }

            // Settings rules come after all custom property value rules. The null guard matches
            // the rule above, so the settings validator is called only with a non-null entity.
            if (entity.Settings != null)
            {
                _validatorSettings.ValidatePersistence(entity.Settings, operation, out brokenRulesCustomProperties);
                foreach (var brokenRuleCustomProperties in brokenRulesCustomProperties)
                {
                    yield return brokenRuleCustomProperties;
                }
            }

            // Rules about the service's custom properties as a whole are yielded last, after every
            // per-value and settings rule.
            foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
            {
                yield return brokenRule;
            }
        }

        public SchedulerServiceValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            IEntityValidator<SchedulerServiceSettings> validatorSettings,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _validatorSettings = validatorSettings;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryServerNodeConfiguration = repositoryServerNodeConfiguration;
        }
    }
}
