/*
 * Checks a User before it is saved and lazily yields broken rules in a fixed order. Field rules
 * for UserId, UserDirectory, UserDirectoryConnectorName and Name come first, then a uniqueness
 * check on update, then the rules of each custom property value and each attribute from their own
 * validators, and last the rules of the custom-properties validator for the user as a whole.
 * UserId and UserDirectory are required with a 255-character cap, the connector name is optional
 * with the same cap, and Name is optional up to 511. The repository is queried only when the
 * caller enumerates far enough to reach the uniqueness check.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class UserValidator : PersistenceValidator<User>
    {
        /// <summary>
        /// Read only by the update check, to find stored users that match this user's key
        /// expression.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;

        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly IEntityValidator<UserAttribute> _validatorAttributes;
        /// <summary>
        /// Runs once per user over the whole entity, unlike the two per-item validators above,
        /// which see one collection entry at a time.
        /// </summary>
        private readonly ICustomPropertiesValidator _customPropertiesValidator;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(User entity,
            ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.UserId) && entity.UserId.Length < 1)
            {
                yield return new BrokenRule(entity, "UserId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userId"));
            }

            if (!string.IsNullOrEmpty(entity.UserId) && entity.UserId.Length > 255)
            {
                yield return new BrokenRule(entity, "UserId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userId"));
            }

            // Null and empty IDs skip the length tests above, so a missing UserId yields exactly
            // this one rule.
            if (string.IsNullOrEmpty(entity.UserId))
            {
                yield return new BrokenRule(entity, "UserId",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userId"));
            }

            if (!string.IsNullOrEmpty(entity.UserDirectory) && entity.UserDirectory.Length < 1)
            {
                yield return new BrokenRule(entity, "UserDirectory",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userDirectory"));
            }

            if (!string.IsNullOrEmpty(entity.UserDirectory) && entity.UserDirectory.Length > 255)
            {
                yield return new BrokenRule(entity, "UserDirectory",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userDirectory"));
            }

            if (string.IsNullOrEmpty(entity.UserDirectory))
            {
                yield return new BrokenRule(entity, "UserDirectory",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userDirectory"));
            }

            // The connector name has no required check, so null or empty passes and only lengths
            // of 256 or more are reported.
            if (!string.IsNullOrEmpty(entity.UserDirectoryConnectorName) &&
                entity.UserDirectoryConnectorName.Length < 1)
            {
                yield return new BrokenRule(entity, "UserDirectoryConnectorName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userDirectoryConnectorName"));
            }

            if (!string.IsNullOrEmpty(entity.UserDirectoryConnectorName) &&
                entity.UserDirectoryConnectorName.Length > 255)
            {
                yield return new BrokenRule(entity, "UserDirectoryConnectorName",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "userDirectoryConnectorName"));
            }

            // Name is optional and is the only field here allowed 511 characters; 512 characters
            // yield one rule.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 511)
            {
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "name"));
            }

            // On Update, any stored user selected by the key expression with a different ID counts
            // as a clash, while a match with the same ID is this user itself and passes. Add
            // operations skip the query entirely, and this rule carries no property name, only the
            // index-violation template.
            if (operation == ValidatorPersistenceOperation.Update &&
                _repositoryUser
                    .GetAll(entity.GetKeyExpression())
                    .Any(x => x.ID != entity.ID))
            {
                yield return new BrokenRule(entity,
                    () => QRS.repository_core_validation_templates_validator_index_violation);
            }

            // CustomProperties and Attributes must be non-null, or enumeration throws when it
            // reaches these loops.
            foreach (var cp in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> rules;
                _validatorCustomProperties.ValidatePersistence(cp, operation, out rules);
                foreach (var b in rules)
                    yield return b;
            }

            foreach (var cp in entity.Attributes)
            {
                IEnumerable<IBrokenRule> rules;
                _validatorAttributes.ValidatePersistence(cp, operation, out rules);
                foreach (var b in rules)
                    yield return b;
            }

            // Runs after all per-item rules, so its rules come last in the sequence.
            foreach (var b in _customPropertiesValidator.ValidateCustomProperties(entity))
                yield return b;
        }

        /// <summary>
        /// All four dependencies are stored as given, and none is checked for null here.
        /// </summary>
        public UserValidator(IModelRepository<User> repositoryUser,
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            IEntityValidator<UserAttribute> validatorAttributes,
            ICustomPropertiesValidator customPropertiesValidator)
        {
            _repositoryUser = repositoryUser;
            _validatorCustomProperties = validatorCustomProperties;
            _validatorAttributes = validatorAttributes;
            _customPropertiesValidator = customPropertiesValidator;
        }
    }
}
