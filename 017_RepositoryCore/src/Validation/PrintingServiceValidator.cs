/*
 * Validates a printing service before persistence, following the same order as the engine service
 * check. First the server node reference is checked for presence and then for existence in the
 * repository. Next a settings object is required. Finally the broken rules from injected
 * validators for each custom property value, for the printing settings and for the entity's custom
 * properties are passed through. As an iterator, the method queries the repository and the nested
 * validators only while its result is enumerated, and every check is evaluated even after earlier
 * failures.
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
    internal class PrintingServiceValidator : PersistenceValidator<PrintingService>
    {
        /// <summary>
        /// Dependencies are fixed at construction. The settings validator is typed to
        /// PrintingServiceSettings.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly IEntityValidator<PrintingServiceSettings> _validatorSettings;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<ServerNodeConfiguration> _repositoryServerNodeConfiguration;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(PrintingService entity, ValidatorPersistenceOperation operation)
        {
            // A null node or an empty Guid yields one rule. This also keeps the following check
            // from calling the repository.
            if (entity.ServerNodeConfiguration == null || entity.ServerNodeConfiguration.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration"));
            }

            // The repository is asked only about a non-empty ID. When no node has that ID, the ID
            // is appended to the rule's message argument.
            if (entity.ServerNodeConfiguration != null && entity.ServerNodeConfiguration.ID != Guid.Empty && !_repositoryServerNodeConfiguration.ExistsByID(entity.ServerNodeConfiguration.ID))
            {
                yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "serverNodeConfiguration with NonExisting GuID: " + entity.ServerNodeConfiguration.ID.ToString()));
            }

            // A null Settings object is reported once here. The settings block below is skipped by
            // the same null test.
            if (entity.Settings == null)
            {
                yield return new BrokenRule(entity, "Settings", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "settings"));
            }

            // Rules from each custom property value validator are yielded as they are produced, in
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

            // Settings content is validated only when Settings exists, after the custom property
            // values.
            if (entity.Settings != null)
            {
                IEnumerable<IBrokenRule> brokenRules;
                _validatorSettings.ValidatePersistence(entity.Settings, operation, out brokenRules);
                foreach (IBrokenRule brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // Entity-level custom property rules are yielded last.
            foreach (IBrokenRule brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
            {
                yield return brokenRule;
            }
        }

        public PrintingServiceValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties, IEntityValidator<PrintingServiceSettings> validatorSettings, ICustomPropertiesValidator customPropertiesValidator, IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _validatorSettings = validatorSettings;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryServerNodeConfiguration = repositoryServerNodeConfiguration;
        }
    }
}
