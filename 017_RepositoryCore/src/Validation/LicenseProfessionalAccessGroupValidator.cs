/*
 * Checks a LicenseProfessionalAccessGroup before persistence and yields a BrokenRule, built from
 * the shared invalid-value template, when Name breaks its length limit.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class LicenseProfessionalAccessGroupValidator : PersistenceValidator<LicenseProfessionalAccessGroup>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseProfessionalAccessGroup entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
            }

            // Name is optional: null or empty passes, and a name of up to 255 characters is
            // accepted, so a 256-character name yields a rule.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
            }
        }
    }
}
