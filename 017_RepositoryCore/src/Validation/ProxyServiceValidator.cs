/*
 * Validates a ProxyService before persistence. It checks that the server node configuration
 * reference is set and exists in the repository and that settings are present. It then gathers
 * rules from three injected validators: custom property values one by one, the settings object,
 * and a separate check on the custom properties as a whole. All rules stream out of one lazy
 * iterator in that order.
 */
using Repository.Domain.Model;
using Repository.Domain.Validation;
using System.Collections.Generic;
using Repository.Domain.Repository.Common;
using Repository.Core.Validation.Common;
using System;
using Repository.Localization;
using Garvovex.Sense.Common;

namespace Repository.Core.Validation
{
    internal class ProxyServiceValidator : PersistenceValidator<ProxyService>
    {
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly IEntityValidator<ProxyServiceSettings> _validatorSettings;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<ServerNodeConfiguration> _repositoryServerNodeConfiguration;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(ProxyService entity, ValidatorPersistenceOperation operation)
        {
            // A null reference or a default Guid ID counts as unset. Only a set ID goes on to the
            // repository existence lookup below.
            if (entity.ServerNodeConfiguration == null || entity.ServerNodeConfiguration.ID == default(System.Guid))
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration"));

            if (entity.ServerNodeConfiguration != null && entity.ServerNodeConfiguration.ID != default(Guid) && !_repositoryServerNodeConfiguration.ExistsByID(entity.ServerNodeConfiguration.ID))
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration with NonExisting GuID: " + entity.ServerNodeConfiguration.ID));

            // A null Settings is reported here and skipped at the nested step further down.
            if (entity.Settings == null)
                yield return new BrokenRule(entity, "Settings", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "settings"));

            // Each CustomPropertyValue is validated on its own with the same operation, and its
            // rules are passed on before the settings rules. The collection is enumerated without
            // a null check, so it must be non-null.
            foreach (var propertyValue in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> validationErrors;
                _validatorCustomProperties.ValidatePersistence(propertyValue, operation, out validationErrors);
                foreach (var validationError in validationErrors)
                {
                    yield return validationError;
                }
            }

            // The settings rules come back through the out parameter and are passed on after all
            // per-value rules.
            if (entity.Settings != null)
            {
                IEnumerable<IBrokenRule> validationErrors;
                _validatorSettings.ValidatePersistence(entity.Settings, operation, out validationErrors);
                foreach (var validationError in validationErrors)
                {
                    yield return validationError;
                }
            }

            // The custom-properties validator receives the whole ProxyService, typed by its
            // generic argument, and its rules come last.
            foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties<ProxyService>(entity))
            {
                yield return brokenRule;
            }
        }


        /// <summary>
        /// All four collaborators arrive by constructor injection and are stored as given for use
        /// during validation.
        /// </summary>
        public ProxyServiceValidator(
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            IEntityValidator<ProxyServiceSettings> validatorSettings,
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
