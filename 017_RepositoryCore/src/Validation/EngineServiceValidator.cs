/*
 * Validates an engine service before persistence. It checks that the service points to a server
 * node configuration that exists, requires a settings object, and then passes through the broken
 * rules that injected validators report for each custom property value, for the settings and for
 * the entity's custom properties as a whole. Because the method is an iterator, the repository
 * lookup and the nested validators run only while the caller enumerates. Rules come out in a fixed
 * order: node reference, settings presence, property values, settings content, then entity-level
 * custom properties.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Garvovex.Sense.Common;
using System;

namespace Repository.Core.Validation
{
    internal class EngineServiceValidator : PersistenceValidator<EngineService>
    {
        /// <summary>
        /// Dependencies are set once by the constructor and used on every enumeration.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly IEntityValidator<EngineServiceSettings> _validatorSettings;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<ServerNodeConfiguration> _repositoryServerNodeConfiguration;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(EngineService entity, ValidatorPersistenceOperation operation)
        {
            // A null reference or an empty Guid yields one rule. The next check is guarded against
            // the same cases, so such an entity never reaches the repository lookup.
            if (entity.ServerNodeConfiguration == null || entity.ServerNodeConfiguration.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration"));
            }

            // The lookup runs only for a non-empty ID. The rule's argument appends that ID, so the
            // message shows which node could not be found.
            if (entity.ServerNodeConfiguration != null && entity.ServerNodeConfiguration.ID != Guid.Empty && !_repositoryServerNodeConfiguration.ExistsByID(entity.ServerNodeConfiguration.ID))
            {
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration with NonExisting GuID: " + entity.ServerNodeConfiguration.ID.ToString()));
            }

            // A missing Settings object is reported here. The settings validation further down is
            // skipped by the same null test.
            if (entity.Settings == null)
            {
                yield return new BrokenRule(entity, "Settings", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "settings"));
            }

            // Each custom property value is validated on its own, and its rules are forwarded in
            // collection order.
            foreach (CustomPropertyValue customProperty in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> brokenRules;
                _validatorCustomProperties.ValidatePersistence(customProperty, operation, out brokenRules);
                foreach (IBrokenRule brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // Rules from the settings validator follow those of the custom property values.
            if (entity.Settings != null)
            {
                IEnumerable<IBrokenRule> brokenRules;
                _validatorSettings.ValidatePersistence(entity.Settings, operation, out brokenRules);
                foreach (IBrokenRule brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // The entity-level custom property check runs last.
            foreach (IBrokenRule brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
            {
                yield return brokenRule;
            }
        }

        public EngineServiceValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties, IEntityValidator<EngineServiceSettings> validatorSettings, ICustomPropertiesValidator customPropertiesValidator, IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _validatorSettings = validatorSettings;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryServerNodeConfiguration = repositoryServerNodeConfiguration;
        }
    }
}
