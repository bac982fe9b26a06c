/*
 * Validates a UserDirectorySettings entry before it is saved, lazily yielding a broken rule for
 * each field that breaks its presence or length limit, with the property name and the common
 * invalid-value template. Name is required and capped at 255 characters, Category and SecretValue
 * are optional with the same cap, and Value is optional and may hold up to 65000 characters.
 * UserDirectoryValidator runs an IEntityValidator of this entity type over each setting of a
 * directory, so rules from that validator appear in the directory's combined result.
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
    internal class UserDirectorySettingsValidator : PersistenceValidator<UserDirectorySettings>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(UserDirectorySettings entity,
            ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "name"));
            }

            // Null or empty names skip this test and fall to the required check after it, so a
            // missing name yields exactly one rule.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
            {
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "name"));
            }

            // Name is the only required field here; null and the empty string are both rejected.
            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "name"));
            }

            if (!string.IsNullOrEmpty(entity.Category) && entity.Category.Length < 0)
            {
                yield return new BrokenRule(entity, "Category",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "category"));
            }

            if (!string.IsNullOrEmpty(entity.Category) && entity.Category.Length > 255)
            {
                yield return new BrokenRule(entity, "Category",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "category"));
            }

            if (!string.IsNullOrEmpty(entity.Value) && entity.Value.Length < 0)
            {
                yield return new BrokenRule(entity, "Value",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "value"));
            }

            // Value gets the widest limit in this file: a 65000-character value passes and 65001
            // characters yield one rule, while null or empty passes because nothing requires it.
            if (!string.IsNullOrEmpty(entity.Value) && entity.Value.Length > 65000)
            {
                yield return new BrokenRule(entity, "Value",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "value"));
            }

            if (!string.IsNullOrEmpty(entity.SecretValue) && entity.SecretValue.Length < 0)
            {
                yield return new BrokenRule(entity, "SecretValue",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "secretValue"));
            }

            // SecretValue keeps the 255-character cap of Name and Category, far below the limit on
            // Value.
            if (!string.IsNullOrEmpty(entity.SecretValue) && entity.SecretValue.Length > 255)
            {
                yield return new BrokenRule(entity, "SecretValue",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "secretValue"));
            }
        }
    }
}
