/*
 * Checks a LicenseLoginAccessType for persistence. Name must be present and at most 255 characters
 * long, and the three counters are held to a lower bound of zero and to upper bounds. Every failed
 * check yields its own BrokenRule through the shared invalid-value template, and no check stops
 * the ones after it. One property can therefore produce more than one rule in a single pass. As an
 * iterator, nothing is evaluated until the caller enumerates the result.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class LicenseLoginAccessTypeValidator : PersistenceValidator<LicenseLoginAccessType>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseLoginAccessType entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
            }

            // The length limit applies only to non-empty names: a 256-character name yields a rule
            // here, while a null or empty name is left to the required-name check below.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
            }

            // Name is required: a null or empty Name yields a rule from this check.
            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
            }

            // Negative counts are rejected, while zero is accepted.
            if (entity.UsedAccessTypes < 0)
            {
                yield return new BrokenRule(entity, "UsedAccessTypes", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "usedAccessTypes" }));
            }

            if (entity.UsedAccessTypes > int.MaxValue)
            {
                yield return new BrokenRule(entity, "UsedAccessTypes", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "usedAccessTypes" }));
            }

            // AssignedAccessTypes has the same zero lower bound as UsedAccessTypes.
            if (entity.AssignedAccessTypes < 0)
            {
                yield return new BrokenRule(entity, "AssignedAccessTypes", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "assignedAccessTypes" }));
            }

            if (entity.AssignedAccessTypes > int.MaxValue)
            {
                yield return new BrokenRule(entity, "AssignedAccessTypes", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "assignedAccessTypes" }));
            }

            // AssignedTokens must lie between 0 and 10,000,000 inclusive. For example, -1 yields a
            // rule here, and 10,000,001 yields one from the upper-bound check below.
            if (entity.AssignedTokens < 0)
            {
                yield return new BrokenRule(entity, "AssignedTokens", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "assignedTokens" }));
            }

            // 10,000,000 itself still passes, because the comparison is strictly greater-than.
            if (entity.AssignedTokens > 10000000)
            {
                yield return new BrokenRule(entity, "AssignedTokens", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "assignedTokens" }));
            }
        }
    }
}
