/*
 * Validates a Stream before persistence, yielding a broken rule for each problem found instead of
 * stopping at the first. Name must be present, at most 200 characters, and free of characters that
 * file paths reject. Owner must be set and must exist in the user repository. Each custom property
 * value then goes through its own validator, and a whole-entity custom property check runs last.
 * Everything runs lazily as the caller enumerates the result.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class StreamValidator : PersistenceValidator<Stream>
    {
        /// <summary>
        /// Checks each CustomPropertyValue on its own, separately from the entity-level check.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        /// <summary>
        /// Used only to confirm that the referenced owner exists by ID.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;

        public StreamValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<User> repositoryUser)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryUser = repositoryUser;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(Stream entity,
            ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "name"));
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 200)
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "name"));
            // Together with the 200-character check above, an empty name gets one rule here and an
            // over-long name gets one rule from the limit.
            if (string.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "name"));
            // The pattern rejects backslash, slash, colon, asterisk, question mark, double quote,
            // angle brackets, pipe and control characters 0 to 31, so "a/b" yields a Name rule.
            // The check is skipped for an empty name, which the check above already reports.
            if (!string.IsNullOrEmpty(entity.Name) &&
                !Regex.IsMatch(entity.Name, @"^[^\\/:*?""<>|\x00-\x1f]+$", RegexOptions.IgnoreCase))
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "name"));
            // A null owner and a default ID give the same rule, and the repository is then not
            // queried.
            if (entity.Owner == null || entity.Owner.ID == default)
                yield return new BrokenRule(entity, "Owner",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "owner"));
            // Only a set, non-default owner ID is looked up, and the message text carries that ID.
            if (entity.Owner != null && entity.Owner.ID != default &&
                !_repositoryUser.ExistsByID(entity.Owner.ID))
                yield return new BrokenRule(entity, "Owner",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "owner with NonExisting GuID: " + entity.Owner.ID));
            // Per-value rules come after the Stream's own rules, in list order. CustomProperties
            // must not be null because it is enumerated directly.
            foreach (var customProperty in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> brokenRules;
                _validatorCustomProperties.ValidatePersistence(customProperty, operation, out brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }

            // The entity-level custom property check runs last, after every value has been checked
            // on its own.
            var brokenRulesCustomProperties = _customPropertiesValidator.ValidateCustomProperties(entity);
            foreach (var brokenRule in brokenRulesCustomProperties) yield return brokenRule;
        }
    }
}
