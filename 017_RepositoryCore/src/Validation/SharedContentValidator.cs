/*
 * Validates a SharedContent before it is persisted, collecting every problem as a broken rule
 * instead of stopping at the first. Its own string fields are checked for presence and length. The
 * Owner and WhiteList references must be set and must exist in their repositories. Each custom
 * property value and metadata entry then goes to its own injected validator, and a whole-entity
 * custom property check runs last. Because the method is an iterator, the repository lookups and
 * nested validators run only while the caller enumerates the result.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class SharedContentValidator : PersistenceValidator<SharedContent>
    {
        /// <summary>
        /// Checks each CustomPropertyValue on its own. The combination on the entity is checked
        /// separately by _customPropertiesValidator.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        /// <summary>
        /// Applies the per-entry Key and Value limits to each item in MetaData.
        /// </summary>
        private readonly IEntityValidator<SharedContentMetaData> _validatorMetaData;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        /// <summary>
        /// Used only to confirm that a referenced owner exists by ID.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;
        /// <summary>
        /// Used only to confirm that the referenced white list exists by ID.
        /// </summary>
        private readonly IModelRepository<FileExtensionWhiteList> _repositoryFileExtensionWhiteList;

        public SharedContentValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            IEntityValidator<SharedContentMetaData> validatorMetaData,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<User> repositoryUser,
            IModelRepository<FileExtensionWhiteList> repositoryFileExtensionWhiteList)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _validatorMetaData = validatorMetaData;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryUser = repositoryUser;
            _repositoryFileExtensionWhiteList = repositoryFileExtensionWhiteList;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(SharedContent entity,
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
            // Together with the length check above, Name must be 1 to 200 characters. An empty
            // name gets one rule here, and a 201-character name gets one rule from the limit.
            if (string.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "name"));
            if (!string.IsNullOrEmpty(entity.Type) && entity.Type.Length < 1)
                yield return new BrokenRule(entity, "Type",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "type"));
            if (!string.IsNullOrEmpty(entity.Type) && entity.Type.Length > 100)
                yield return new BrokenRule(entity, "Type",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "type"));
            // Type follows the same pattern as Name with a 100-character limit, so each bad Type
            // yields exactly one rule.
            if (string.IsNullOrEmpty(entity.Type))
                yield return new BrokenRule(entity, "Type",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "type"));
            // Description and Uri are optional. Only their length is limited: 512 characters for
            // Description and 1024 for Uri.
            if (!string.IsNullOrEmpty(entity.Description) && entity.Description.Length > 512)
                yield return new BrokenRule(entity, "Description",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "description"));
            if (!string.IsNullOrEmpty(entity.Uri) && entity.Uri.Length > 1024)
                yield return new BrokenRule(entity, "Uri",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "uri"));
            // The Uri also goes through URLIsValid independently of the length check, so an
            // over-long Uri that also fails this test yields two Uri rules.
            if (!URLIsValid(entity.Uri, true))
                yield return new BrokenRule(entity, "Uri",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "uri"));
            // A missing owner and an owner whose ID is the default value are reported the same
            // way. The existence lookup below is then skipped.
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
            // WhiteList is required in the same way as Owner. A null reference or default ID gives
            // one rule; otherwise the ID must exist in the white list repository.
            if (entity.WhiteList == null || entity.WhiteList.ID == default)
                yield return new BrokenRule(entity, "WhiteList",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "whiteList"));
            if (entity.WhiteList != null && entity.WhiteList.ID != default &&
                !_repositoryFileExtensionWhiteList.ExistsByID(entity.WhiteList.ID))
                yield return new BrokenRule(entity, "WhiteList",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "whiteList with NonExisting GuID: " + entity.WhiteList.ID));
            // Nested rules follow the entity's own: first all custom property rules in list order,
            // then all metadata rules. CustomProperties and MetaData must not be null because both
            // are enumerated directly.
            foreach (var customProperty in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> brokenRules;
                _validatorCustomProperties.ValidatePersistence(customProperty, operation, out brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }

            foreach (var metaData in entity.MetaData)
            {
                IEnumerable<IBrokenRule> brokenRules;
                _validatorMetaData.ValidatePersistence(metaData, operation, out brokenRules);
                foreach (var brokenRule in brokenRules) yield return brokenRule;
            }

            // The whole-entity custom property check runs after the per-value checks, so its rules
            // come last.
            var brokenRulesCustomProperties = _customPropertiesValidator.ValidateCustomProperties(entity);
            foreach (var brokenRule in brokenRulesCustomProperties) yield return brokenRule;
        }
    }
}
