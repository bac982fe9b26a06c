/*
 * Validates an App for persistence and collects broken rules from its own fields and from its
 * custom properties. String fields are checked for presence or length, and Name is also checked
 * against a set of forbidden characters. Owner must reference an existing user. Stream is optional
 * but must reference an existing stream when set. Each custom property value then goes through the
 * injected entity validator, and finally the set of custom properties goes through the
 * custom-properties validator. All rules are yielded lazily in that order, so lookups occur only
 * as the caller enumerates.
 */
using Repository.Core.Validation.Common;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common;
using Repository.Localization;
using System.Text.RegularExpressions;

namespace Repository.Core.Validation
{
    internal class AppValidator : PersistenceValidator<Domain.Model.App>
    {
        /// <summary>
        /// Validates a single CustomPropertyValue and hands back its rules through an out parameter
        /// rather than a return value.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        /// <summary>
        /// Checks the entity's custom properties as a whole and returns its rules directly.
        /// </summary>
        private readonly Common.ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<Domain.Model.User> _repositoryUser;
        private readonly IModelRepository<Domain.Model.Stream> _repositoryStream;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(Domain.Model.App entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            // Name may hold 1 to 255 characters, so a 256-character name yields one rule here.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            // Only this check reports a null or empty Name, because every other Name check
            // requires a non-empty value.
            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            // The pattern requires at least one character. It rejects backslash, slash, colon,
            // asterisk, question mark, double quote, angle brackets, pipe and control characters
            // 0x00 to 0x1F. A 300-character name containing a slash therefore yields two Name
            // rules, one for length and one here.
            if (!string.IsNullOrEmpty(entity.Name) && !Regex.IsMatch(entity.Name, @"^[^\\/:*?""<>|\x00-\x1f]+$", RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            // The remaining string fields are optional, and each fails only when it is present and
            // over its limit. The limits are 500 for AppId, 100 for DynamicColor and 512 for the
            // others.
            if (!string.IsNullOrEmpty(entity.AppId) && entity.AppId.Length > 500)
            {
                yield return new BrokenRule(entity, nameof(entity.AppId), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "appId"));
            }

            if (!string.IsNullOrEmpty(entity.Description) && entity.Description.Length > 512)
            {
                yield return new BrokenRule(entity, nameof(entity.Description), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "description"));
            }

            if (!string.IsNullOrEmpty(entity.Thumbnail) && entity.Thumbnail.Length > 512)
            {
                yield return new BrokenRule(entity, nameof(entity.Thumbnail), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "thumbnail"));
            }

            if (!string.IsNullOrEmpty(entity.SavedInProductVersion) && entity.SavedInProductVersion.Length > 512)
            {
                yield return new BrokenRule(entity, nameof(entity.SavedInProductVersion), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "savedInProductVersion"));
            }

            if (!string.IsNullOrEmpty(entity.MigrationHash) && entity.MigrationHash.Length > 512)
            {
                yield return new BrokenRule(entity, nameof(entity.MigrationHash), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "migrationHash"));
            }

            if (!string.IsNullOrEmpty(entity.DynamicColor) && entity.DynamicColor.Length > 100)
            {
                yield return new BrokenRule(entity, nameof(entity.DynamicColor), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "dynamicColor"));
            }

            // Owner is required. Null or Guid.Empty gives the plain "owner" rule; otherwise the
            // user repository must contain the ID.
            if (entity.Owner == null || entity.Owner?.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.Owner), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));
            }

            if (entity.Owner != null && entity.Owner?.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.Owner.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.Owner), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: " + entity.Owner.ID.ToString()));
            }

            // Stream is optional, so a null Stream passes. An empty ID fails without a lookup, and
            // any other ID is looked up in the stream repository.
            if (entity.Stream != null && entity.Stream?.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.Stream), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "stream with EMPTY GuID"));
            }

            if (entity.Stream != null && entity.Stream?.ID != Guid.Empty && !_repositoryStream.ExistsByID(entity.Stream.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.Stream), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "stream with NonExisting GuID: " + entity.Stream.ID.ToString()));
            }

            // CustomProperties must be non-null, because foreach dereferences it. The same
            // operation is forwarded to the value validator, and each value's rules are passed
            // through unchanged.
            foreach (CustomPropertyValue prop in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> brokenRules;
                _validatorCustomProperties.ValidatePersistence(prop, operation, out brokenRules);

                foreach (IBrokenRule rule in brokenRules)
                {
                    yield return rule;
                }
            }

            // This runs after all per-value checks, so rules covering the whole set of custom
            // properties come last in the sequence.
            foreach (IBrokenRule rule in _customPropertiesValidator.ValidateCustomProperties(entity))
            {
                yield return rule;
            }
        }

        /// <summary>
        /// All four collaborators are kept in readonly fields and used only inside
        /// ValidatePersistence.
        /// </summary>
        public AppValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties, Common.ICustomPropertiesValidator customPropertiesValidator, IModelRepository<Domain.Model.User> repositoryUser, IModelRepository<Domain.Model.Stream> repositoryStream)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryUser = repositoryUser;
            _repositoryStream = repositoryStream;
        }
    }
}
