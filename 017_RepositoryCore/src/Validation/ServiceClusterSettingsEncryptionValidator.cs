/*
 * Caps the encryption key thumbprint at 256 characters. A null or empty thumbprint raises no rule.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class ServiceClusterSettingsEncryptionValidator : PersistenceValidator<ServiceClusterSettingsEncryption>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(ServiceClusterSettingsEncryption entity, ValidatorPersistenceOperation operation)
		{
			// A 256-character thumbprint passes and a 257-character one yields a single
			// EncryptionKeyThumbprint rule. Nothing else on the entity is checked.
			if (!string.IsNullOrEmpty(entity.EncryptionKeyThumbprint) && entity.EncryptionKeyThumbprint.Length > 256)
				yield return new BrokenRule(entity, "EncryptionKeyThumbprint", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "encryptionKeyThumbprint" }));
		}
	}
}
