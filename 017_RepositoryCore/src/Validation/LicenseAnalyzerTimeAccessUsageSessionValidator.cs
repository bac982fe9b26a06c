/*
 * Checks a LicenseAnalyzerTimeAccessUsageSession before it is persisted and yields one BrokenRule
 * per failed check. Each rule uses the shared invalid-value template, with the camel-cased
 * property name as its argument. Because this is an iterator, the checks run only while the caller
 * enumerates the result.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class LicenseAnalyzerTimeAccessUsageSessionValidator : PersistenceValidator<LicenseAnalyzerTimeAccessUsageSession>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseAnalyzerTimeAccessUsageSession entity, ValidatorPersistenceOperation operation)
        {
            // SessionID is required: a null or empty value yields a rule, and any other value
            // passes.
            if (string.IsNullOrEmpty(entity.SessionID))
            {
                yield return new BrokenRule(entity, "SessionID", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "sessionID" }));
            }

            // ServerNodeConfigurationId is optional, and a non-empty value may have at most 40
            // characters, so a 41-character id yields a rule.
            if (!string.IsNullOrEmpty(entity.ServerNodeConfigurationId) && entity.ServerNodeConfigurationId.Length > 40)
            {
                yield return new BrokenRule(entity, "ServerNodeConfigurationId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serverNodeConfigurationId" }));
            }
        }
    }
}
