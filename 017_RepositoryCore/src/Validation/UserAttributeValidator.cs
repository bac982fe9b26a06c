/*
 * Checks a UserAttribute before it is persisted and lazily yields one broken rule for each failed
 * check. Each rule names the property and carries the shared invalid-value template, with the
 * field's camel-case name as its argument. AttributeType is required and limited to 255
 * characters, AttributeValue is optional with the same limit, and ExternalId is optional up to 511
 * characters. The method is an iterator, so nothing runs until the caller enumerates the result,
 * and the operation argument is never read.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class UserAttributeValidator : PersistenceValidator<UserAttribute>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(UserAttribute entity,
            ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.AttributeType) && entity.AttributeType.Length < 1)
            {
                yield return new BrokenRule(entity, "AttributeType",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "attributeType"));
            }

            // A null or empty type skips this length test and is reported by the required check
            // below instead, so a bad type produces at most one rule; a 300-character type, for
            // example, fails only here.
            if (!string.IsNullOrEmpty(entity.AttributeType) && entity.AttributeType.Length > 255)
            {
                yield return new BrokenRule(entity, "AttributeType",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "attributeType"));
            }

            // Null and the empty string both count as missing.
            if (string.IsNullOrEmpty(entity.AttributeType))
            {
                yield return new BrokenRule(entity, "AttributeType",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "attributeType"));
            }

            if (!string.IsNullOrEmpty(entity.AttributeValue) && entity.AttributeValue.Length < 1)
            {
                yield return new BrokenRule(entity, "AttributeValue",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "attributeValue"));
            }

            // AttributeValue has no required check, so null or empty passes; only a length of 256
            // or more adds a rule.
            if (!string.IsNullOrEmpty(entity.AttributeValue) && entity.AttributeValue.Length > 255)
            {
                yield return new BrokenRule(entity, "AttributeValue",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "attributeValue"));
            }

            if (!string.IsNullOrEmpty(entity.ExternalId) && entity.ExternalId.Length < 1)
            {
                yield return new BrokenRule(entity, "ExternalId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "externalId"));
            }

            // ExternalId allows roughly twice the length of the other fields: 511 characters pass,
            // and 512 yield one rule.
            if (!string.IsNullOrEmpty(entity.ExternalId) && entity.ExternalId.Length > 511)
            {
                yield return new BrokenRule(entity, "ExternalId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "externalId"));
            }
        }
    }
}
