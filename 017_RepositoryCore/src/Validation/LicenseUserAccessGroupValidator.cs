/*
 * Checks a LicenseUserAccessGroup before persistence, yielding a BrokenRule from the shared
 * invalid-value template when Name exceeds its length limit.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class LicenseUserAccessGroupValidator : PersistenceValidator<LicenseUserAccessGroup>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseUserAccessGroup entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
            }

            // Name is optional: null or empty passes, and names of up to 255 characters are
            // accepted, so 256 characters yields a rule.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
            }
        }
    }
}
