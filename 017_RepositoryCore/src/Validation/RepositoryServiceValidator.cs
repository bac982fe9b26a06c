/*
 * Validates a repository service by checking its server-node reference and requiring settings. It
 * then adds, in this order, the rules from the custom-property value validator, the settings
 * validator and the custom-properties validator. The server-node check has two outcomes: a missing
 * reference or empty ID yields one rule, while a non-empty ID that the repository reports as
 * absent yields a rule whose message argument carries that ID.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class RepositoryServiceValidator : PersistenceValidator<RepositoryService>
	{
		private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;

		private readonly IEntityValidator<RepositoryServiceSettings> _validatorSettings;

		private readonly ICustomPropertiesValidator _customPropertiesValidator;

		private readonly IModelRepository<ServerNodeConfiguration> _repositoryServerNodeConfiguration;

		protected override IEnumerable<IBrokenRule> ValidatePersistence(RepositoryService entity, ValidatorPersistenceOperation operation)
		{
			if (entity.ServerNodeConfiguration == null || entity.ServerNodeConfiguration.ID == default(System.Guid))
			{
				yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serverNodeConfiguration" }));
			}
			// The repository lookup runs only after the null and empty-ID guards. So at most one
			// of the two server-node rules is produced per entity, and no query is made for
			// Guid.Empty.
			if (entity.ServerNodeConfiguration != null && entity.ServerNodeConfiguration.ID != default(System.Guid) && !_repositoryServerNodeConfiguration.ExistsByID(entity.ServerNodeConfiguration.ID))
			{
				yield return new BrokenRule(entity, "ServerNodeConfiguration", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serverNodeConfiguration with NonExisting GuID: " + entity.ServerNodeConfiguration.ID.ToString() }));
			}
			if (entity.Settings == null)
			{
				yield return new BrokenRule(entity, "Settings", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "settings" }));
			}
			// Each custom property value is checked on its own with the same operation, and its
			// rules are yielded before any settings rules.
			foreach (CustomPropertyValue customProperty in entity.CustomProperties)
			{
				_validatorCustomProperties.ValidatePersistence(customProperty, operation, out var brokenRules);
				foreach (IBrokenRule brokenRule in brokenRules)
				{
					yield return brokenRule;
				}
			}
			// Skipped when Settings is null, since the rule for that case was already yielded
			// above.
			if (entity.Settings != null)
			{
				_validatorSettings.ValidatePersistence(entity.Settings, operation, out var settingsRules);
				foreach (IBrokenRule brokenRule in settingsRules)
				{
					yield return brokenRule;
				}
			}
			// This validator receives the whole entity rather than single values, and its rules
			// follow all the others.
			foreach (IBrokenRule brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
			{
				yield return brokenRule;
			}
		}

		public RepositoryServiceValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties, IEntityValidator<RepositoryServiceSettings> validatorSettings, ICustomPropertiesValidator customPropertiesValidator, IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration)
		{
			_validatorCustomProperties = validatorCustomProperties;
			_validatorSettings = validatorSettings;
			_customPropertiesValidator = customPropertiesValidator;
			_repositoryServerNodeConfiguration = repositoryServerNodeConfiguration;
		}
	}
}
