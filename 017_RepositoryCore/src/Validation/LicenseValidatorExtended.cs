/*
 * Adds a check on the license text to the base license validation: it first passes on every rule
 * the base yields, then rejects a non-empty Lef value that the LEF parser reports as invalid.
 */
#region

using System.Collections.Generic;
using Garvovex.Sense.LEF;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

#endregion

namespace Repository.Core.Validation
{
    internal class LicenseValidatorExtended : LicenseValidator
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(License entity,
            ValidatorPersistenceOperation operation)
        {
            var validatePersistence = base.ValidatePersistence(entity, operation);
            // Guards against the base returning null instead of an empty sequence.
            if (validatePersistence != null)
            {
                foreach (var brokenRule in validatePersistence)
                {
                    yield return brokenRule;
                }
            }

            // An empty or null Lef is not parsed here and adds no rule.
            if (!string.IsNullOrEmpty(entity.Lef))
            {
                if (new QSLEFParser().ParseLEF(entity.Lef) == false)
                {
                    yield return new BrokenRule(entity, () => entity.Lef, QRS.repository_core_validation_licensevalidator_invalid_lef);
                }
            }
        }
    }
}
