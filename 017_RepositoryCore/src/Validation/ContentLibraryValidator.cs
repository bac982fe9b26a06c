/*
 * Validates a ContentLibrary before persistence by yielding broken rules for its own fields, its
 * references and its custom properties. The name must be non-empty, at most 100 characters and
 * free of the characters the pattern excludes, the type must be one of two fixed strings, and
 * Owner and WhiteList must be set and exist in their repositories. On Add it also rejects a second
 * library with the same key, then passes on the rules from validating each custom property value
 * and from the custom-properties validator given the whole library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Garvovex.Sense.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Repository.Core.Validation.Common;

namespace Repository.Core.Validation
{
    internal class ContentLibraryValidator : PersistenceValidator<ContentLibrary>
    {
        /// <summary>
        /// Repository of the libraries themselves, used only for the duplicate-key check on Add.
        /// </summary>
        private readonly IModelRepository<ContentLibrary> _repositoryContentLibrary;
        /// <summary>
        /// Two different validators: this one checks each CustomPropertyValue on its own, while the
        /// next is handed the whole library.
        /// </summary>
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<User> _repositoryUser;
        private readonly IModelRepository<FileExtensionWhiteList> _repositoryFileExtensionWhiteList;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ContentLibrary entity, ValidatorPersistenceOperation operation)
        {
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length > 100)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            // A null or empty name is reported here; the length and pattern checks skip it, so an
            // empty name yields exactly one Name rule.
            if (String.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            // Rejects names containing a backslash, slash, colon, asterisk, question mark, double
            // quote, angle bracket, pipe or a control character 0x00 to 0x1F; for example
            // "Logos/v2" fails on the slash while "Logos v2" passes.
            if (!String.IsNullOrEmpty(entity.Name) && !Regex.IsMatch(entity.Name, @"^[^\\/:*?""<>|\x00-\x1f]+$", RegexOptions.IgnoreCase))
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            // The comparison is exact and case-sensitive, so "media" or a null Type is reported.
            if (entity.Type != "Media" && entity.Type != "Converter data")
            {
                yield return new BrokenRule(entity, "Type", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "type"));
            }
            if (entity.Owner == null || entity.Owner.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));
            }
            if (entity.Owner != null && entity.Owner.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.Owner.ID))
            {
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: " + entity.Owner.ID.ToString()));
            }
            if (entity.WhiteList == null || entity.WhiteList.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "WhiteList", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "whiteList"));
            }
            if (entity.WhiteList != null && entity.WhiteList.ID != Guid.Empty && !_repositoryFileExtensionWhiteList.ExistsByID(entity.WhiteList.ID))
            {
                yield return new BrokenRule(entity, "WhiteList", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "whiteList with NonExisting GuID: " + entity.WhiteList.ID.ToString()));
            }
            // Only on Add: any stored library matching this entity's key expression but with a
            // different ID counts as a duplicate, and this rule carries no property name; other
            // operations skip the query.
            if (operation == ValidatorPersistenceOperation.Add && _repositoryContentLibrary.GetAll(entity.GetKeyExpression()).Any(x => x.ID != entity.ID))
            {
                yield return new BrokenRule(entity, () => QRS.repository_core_validation_templates_validator_index_violation);
            }
            // Each value's rules come back through the out parameter and are yielded in turn,
            // before the entity-level custom-property rules that follow.
            foreach (CustomPropertyValue el in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> _;
                _validatorCustomProperties.ValidatePersistence(el, operation, out _);
                foreach (IBrokenRule br in _)
                {
                    yield return br;
                }
            }
            foreach (IBrokenRule br in _customPropertiesValidator.ValidateCustomProperties(entity))
            {
                yield return br;
            }
        }

        public ContentLibraryValidator(IModelRepository<ContentLibrary> repositoryContentLibrary, IEntityValidator<CustomPropertyValue> validatorCustomProperties, ICustomPropertiesValidator customPropertiesValidator, IModelRepository<User> repositoryUser, IModelRepository<FileExtensionWhiteList> repositoryFileExtensionWhiteList)
        {
            this._repositoryContentLibrary = repositoryContentLibrary;
            this._validatorCustomProperties = validatorCustomProperties;
            this._customPropertiesValidator = customPropertiesValidator;
            this._repositoryUser = repositoryUser;
            this._repositoryFileExtensionWhiteList = repositoryFileExtensionWhiteList;
        }
    }
}
