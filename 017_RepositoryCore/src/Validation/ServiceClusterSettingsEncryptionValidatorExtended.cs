/*
 * Adds to encryption-settings validation a rule that turning on encryption of either file kind
 * requires an encryption key thumbprint.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Repository.Core.Repository;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class ServiceClusterSettingsEncryptionValidatorExtended : ServiceClusterSettingsEncryptionValidator
    { 
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ServiceClusterSettingsEncryption entity,
            ValidatorPersistenceOperation operation)
        {
            // Base rules are yielded first, and a null result from the base is skipped.
            var brokenRules = base.ValidatePersistence(entity, operation);

            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // Either flag alone is enough, and with both off the thumbprint is not looked at.
            // Example: EnableEncryptQvd true with a thumbprint of spaces yields one rule, since
            // null, empty and whitespace all count as missing.
            if (entity.EnableEncryptQvd || entity.EnableEncryptQvf)
            {
                //enabled encryption, check thumbprint is not empty
                if (string.IsNullOrWhiteSpace(entity.EncryptionKeyThumbprint))
                {
                    //enabled encryption no thumbprint
                    yield return new BrokenRule(entity, new LocalizedResource(() =>
                        QRS.repository_core_validation_serviceclusterextended_encryption_enabled_empty_thumbprint));
                }

            }
        }
    }
}
