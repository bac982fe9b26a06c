/*
 * Validates a UserDirectory before persistence. Name is required up to 255 characters,
 * UserDirectoryName is optional up to 255, and Type is required up to 511, with each failure
 * lazily yielding a rule that names the property. After its own fields, it hands every entry of
 * Settings to the injected settings validator with the same operation and passes on the rules it
 * returns. The caller receives one combined sequence: directory rules first, then setting rules in
 * collection order.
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
    internal class UserDirectoryValidator : PersistenceValidator<UserDirectory>
    {
        /// <summary>
        /// Set by the constructor and used only inside the settings loop; it must be non-null
        /// before any directory with settings is enumerated.
        /// </summary>
        private readonly IEntityValidator<UserDirectorySettings> _validatorSettings;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(UserDirectory entity,
            ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "name"));
            }

            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
            {
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "name"));
            }

            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "name"));
            }

            if (!string.IsNullOrEmpty(entity.UserDirectoryName) && entity.UserDirectoryName.Length < 1)
            {
                yield return new BrokenRule(entity, "UserDirectoryName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userDirectoryName"));
            }

            if (!string.IsNullOrEmpty(entity.UserDirectoryName) && entity.UserDirectoryName.Length > 255)
            {
                yield return new BrokenRule(entity, "UserDirectoryName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userDirectoryName"));
            }

            if (!string.IsNullOrEmpty(entity.Type) && entity.Type.Length < 1)
            {
                yield return new BrokenRule(entity, "Type",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "type"));
            }

            // Type allows 511 characters, more than the other fields here; a 512-character type
            // yields one rule, while a null or empty type is caught by the required check below.
            if (!string.IsNullOrEmpty(entity.Type) && entity.Type.Length > 511)
            {
                yield return new BrokenRule(entity, "Type",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "type"));
            }

            if (string.IsNullOrEmpty(entity.Type))
            {
                yield return new BrokenRule(entity, "Type",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "type"));
            }

            // Settings must be non-null, because enumerating a null collection throws when the
            // iterator reaches this loop, after the field rules above have already been yielded.
            foreach (var cp in entity.Settings)
            {
                IEnumerable<IBrokenRule> rules;
                // The settings validator hands back its rules through the out parameter, and each
                // one is yielded unchanged in the order given.
                _validatorSettings.ValidatePersistence(cp, operation, out rules);
                foreach (var b in rules)
                    yield return b;
            }
        }

        /// <summary>
        /// Stores the settings validator without a null check, so a null argument fails only once a
        /// directory that has settings is enumerated.
        /// </summary>
        public UserDirectoryValidator(IEntityValidator<UserDirectorySettings> validatorSettings)
        {
            _validatorSettings = validatorSettings;
        }
    }
}
