/*
 * Checks a widget before it is persisted and reports every violated rule as a broken rule with a
 * localized message naming the field. Required text fields come first, then the owner, library and
 * extension type references, each checked for a set identifier and then looked up in its own
 * repository. On update it also looks for another stored widget with the same key. Last, it passes
 * on the rules found by the per-value and whole-entity custom property validators.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class WidgetValidator : PersistenceValidator<Widget>
    {
        /// <summary>
        /// Read only on update, to find other widgets that share this widget's key.
        /// </summary>
        private readonly IModelRepository<Widget> _repositoryWidget;
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        /// <summary>
        /// Used only to confirm that a referenced owner exists.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;
        private readonly IModelRepository<WebExtensionLibrary> _repositoryWebExtensionLibrary;
        private readonly IModelRepository<WebExtensionType> _repositoryWebExtensionType;

        /// <summary>
        /// Runs as an iterator, so no check or repository lookup happens until the caller
        /// enumerates the result, and a caller that stops early skips the later lookups. Rules are
        /// yielded in the order the checks appear, and several can come from the same property.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(Widget entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            // Names of 1 to 200 characters pass here. A 201-character name yields a rule. An empty
            // or null name is caught by the next check instead.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 200)
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            if (string.IsNullOrEmpty(entity.Version))
            {
                yield return new BrokenRule(entity, nameof(entity.Version), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "version"));
            }

            if (string.IsNullOrEmpty(entity.Author))
            {
                yield return new BrokenRule(entity, nameof(entity.Author), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "author"));
            }

            if (string.IsNullOrEmpty(entity.ExternalId))
            {
                yield return new BrokenRule(entity, nameof(entity.ExternalId), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "externalId"));
            }

            // Covers a missing reference or one whose identifier is still the default value. The
            // following check needs both a reference and a set identifier, so any one reference
            // yields at most one of the two rules. The library and extension type checks below
            // follow the same pattern.
            if (entity.Owner == null || entity.Owner.ID == default)
            {
                yield return new BrokenRule(entity, nameof(entity.Owner), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));
            }

            // The message includes the identifier that failed the lookup, so the caller can see
            // which reference was rejected.
            if (entity.Owner != null && entity.Owner.ID != default && !_repositoryUser.ExistsByID(entity.Owner.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.Owner), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, $"owner with NonExisting GuID: {entity.Owner.ID}"));
            }

            if (entity.Library == null || entity.Library.ID == default)
            {
                yield return new BrokenRule(entity, nameof(entity.Library), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "library"));
            }

            if (entity.Library != null && entity.Library.ID != default && !_repositoryWebExtensionLibrary.ExistsByID(entity.Library.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.Library), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, $"library with NonExisting GuID: {entity.Library.ID}"));
            }

            if (entity.ExtensionType == null || entity.ExtensionType.ID == default)
            {
                yield return new BrokenRule(entity, nameof(entity.ExtensionType), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "extensionType"));
            }

            if (entity.ExtensionType != null && entity.ExtensionType.ID != default && !_repositoryWebExtensionType.ExistsByID(entity.ExtensionType.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.ExtensionType), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, $"extensionType with NonExisting GuID: {entity.ExtensionType.ID}"));
            }

            // Only on update: any stored widget that matches this widget's key expression but has
            // a different ID is a duplicate. The widget's own stored row is not counted, because
            // its ID matches.
            if (operation == ValidatorPersistenceOperation.Update && _repositoryWidget.GetAll(entity.GetKeyExpression(), false).Any(x => x.ID != entity.ID))
            {
                yield return new BrokenRule(entity, () => QRS.repository_core_validation_templates_validator_index_violation);
            }

            // Each custom property value goes through the value validator on its own, and that
            // value's broken rules are passed on in order before the next value is checked.
            foreach (var customProperty in entity.CustomProperties)
            {
                _validatorCustomProperties.ValidatePersistence(customProperty, operation, out var brokenRules);
                foreach (var rule in brokenRules)
                {
                    yield return rule;
                }
            }

            // Runs after the per-value checks and covers rules about the widget's custom
            // properties as a whole.
            foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
            {
                yield return brokenRule;
            }
        }

        /// <summary>
        /// Each dependency is stored as given. The validation method only reads these fields.
        /// </summary>
        public WidgetValidator(
            IModelRepository<Widget> repositoryWidget,
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<User> repositoryUser,
            IModelRepository<WebExtensionLibrary> repositoryWebExtensionLibrary,
            IModelRepository<WebExtensionType> repositoryWebExtensionType)
        {
            _repositoryWidget = repositoryWidget;
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryUser = repositoryUser;
            _repositoryWebExtensionLibrary = repositoryWebExtensionLibrary;
            _repositoryWebExtensionType = repositoryWebExtensionType;
        }
    }
}
