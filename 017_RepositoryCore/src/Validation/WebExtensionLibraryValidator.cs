/*
 * Validates a WebExtensionLibrary before persistence. It requires a non-empty Name and an owner
 * whose ID is non-empty and found by the user repository. It then passes on the rules of each
 * custom property value and those of the custom-properties validator for the whole library. Rules
 * are yielded lazily, so the owner lookup runs only when the caller enumerates that far.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class WebExtensionLibraryValidator : PersistenceValidator<WebExtensionLibrary>
    {
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<User> _repositoryUser;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(WebExtensionLibrary entity,
            ValidatorPersistenceOperation operation)
        {
            if (string.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "name"));
            }

            // A null owner and an owner with the empty Guid are treated alike: one rule and no
            // repository lookup.
            if (entity.Owner == null || entity.Owner.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "Owner",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "owner"));
            }

            // Runs only when the check above passed, so the two owner rules never both appear; the
            // message argument appends the owner's ID to the field name, so the message names the
            // ID that was not found.
            if (entity.Owner != null && entity.Owner.ID != Guid.Empty &&
                !_repositoryUser.ExistsByID(entity.Owner.ID))
            {
                yield return new BrokenRule(entity, "Owner",
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        "owner" + " with NonExisting GuID: " + entity.Owner.ID));
            }

            // CustomProperties must be non-null; its rules follow the owner rules in collection
            // order.
            foreach (var cp in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> rules;
                _validatorCustomProperties.ValidatePersistence(cp, operation, out rules);
                foreach (var b in rules)
                    yield return b;
            }

            foreach (var b in _customPropertiesValidator.ValidateCustomProperties(entity))
                yield return b;
        }

        public WebExtensionLibraryValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator, IModelRepository<User> repositoryUser)
        {
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryUser = repositoryUser;
        }
    }
}
