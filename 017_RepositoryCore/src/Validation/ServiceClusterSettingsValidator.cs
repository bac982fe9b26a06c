/*
 * Validates service cluster settings by requiring its three parts and handing each present part to
 * its own injected validator. Missing parts are reported first, in a fixed order: database
 * credentials, shared persistence properties, then encryption. After that, rules from the
 * sub-validators follow in that same order, passed on unchanged. A part that is null gets exactly
 * one rule of its own, and its sub-validator is skipped, so it cannot be reached with a null
 * entity.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class ServiceClusterSettingsValidator : PersistenceValidator<ServiceClusterSettings>
	{
		private readonly IEntityValidator<ServiceClusterSettingsDbCredentials> _validatorDatabaseCredentials;
		private readonly IEntityValidator<ServiceClusterSettingsSharedPersistenceProperties> _validatorSharedPersistenceProperties;
		private readonly IEntityValidator<ServiceClusterSettingsEncryption> _validatorEncryption;

		/// <summary>
		/// Settings with all three parts null yield three rules and no nested validation. Settings
		/// with all three present yield only whatever the sub-validators report.
		/// </summary>
		protected override IEnumerable<IBrokenRule> ValidatePersistence(ServiceClusterSettings entity, ValidatorPersistenceOperation operation)
		{
			if (entity.DatabaseCredentials == null)
				yield return new BrokenRule(entity, "DatabaseCredentials", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "databaseCredentials" }));
			if (entity.SharedPersistenceProperties == null)
				yield return new BrokenRule(entity, "SharedPersistenceProperties", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "sharedPersistenceProperties" }));
			if (entity.Encryption == null)
				yield return new BrokenRule(entity, "Encryption", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "encryption" }));
			if (entity.DatabaseCredentials != null)
			{
				IEnumerable<IBrokenRule> brokenRules;
				// The same operation value is passed down, so the nested check sees the same kind
				// of persistence operation as the settings. The results arrive through the out
				// parameter.
				_validatorDatabaseCredentials.ValidatePersistence(entity.DatabaseCredentials, operation, out brokenRules);
				foreach (var brokenRule in brokenRules)
					yield return brokenRule;
			}
			if (entity.SharedPersistenceProperties != null)
			{
				IEnumerable<IBrokenRule> brokenRules;
				// This is reached only when the properties object exists. Its length and timeout
				// rules are appended after any rules from the credentials.
				_validatorSharedPersistenceProperties.ValidatePersistence(entity.SharedPersistenceProperties, operation, out brokenRules);
				foreach (var brokenRule in brokenRules)
					yield return brokenRule;
			}
			if (entity.Encryption != null)
			{
				IEnumerable<IBrokenRule> brokenRules;
				// The encryption part is checked last, so its rules are always at the end of the
				// sequence.
				_validatorEncryption.ValidatePersistence(entity.Encryption, operation, out brokenRules);
				foreach (var brokenRule in brokenRules)
					yield return brokenRule;
			}
		}

		public ServiceClusterSettingsValidator(IEntityValidator<ServiceClusterSettingsDbCredentials> validatorDatabaseCredentials, IEntityValidator<ServiceClusterSettingsSharedPersistenceProperties> validatorSharedPersistenceProperties, IEntityValidator<ServiceClusterSettingsEncryption> validatorEncryption)
		{
			_validatorDatabaseCredentials = validatorDatabaseCredentials;
			_validatorSharedPersistenceProperties = validatorSharedPersistenceProperties;
			_validatorEncryption = validatorEncryption;
		}
	}
}
