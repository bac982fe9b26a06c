/*
 * Checks a LicenseLoginAccessUsageSession before persistence and streams a BrokenRule for each
 * failed check, built from the shared invalid-value template and the camel-cased property name.
 * LicenseLoginAccessUsageValidator runs this check on each entry of a usage's Sessions.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class LicenseLoginAccessUsageSessionValidator : PersistenceValidator<LicenseLoginAccessUsageSession>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseLoginAccessUsageSession entity, ValidatorPersistenceOperation operation)
        {
            // SessionID is required: a null or empty value yields a rule.
            if (string.IsNullOrEmpty(entity.SessionID))
            {
                yield return new BrokenRule(entity, "SessionID", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "sessionID" }));
            }

            // A null or empty ServerNodeConfigurationId passes; a longer value fails once it
            // exceeds 40 characters.
            if (!string.IsNullOrEmpty(entity.ServerNodeConfigurationId) && entity.ServerNodeConfigurationId.Length > 40)
            {
                yield return new BrokenRule(entity, "ServerNodeConfigurationId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serverNodeConfigurationId" }));
            }
        }
    }
}
