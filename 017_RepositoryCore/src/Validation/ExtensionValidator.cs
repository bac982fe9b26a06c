/*
 * Validates an extension before it is saved: name rules, the owner and whitelist references, key
 * uniqueness on creation, then its custom property values one by one and as a set. Each failed
 * check is yielded as a separate broken rule, in that order. Each reference check queries its own
 * repository only when the reference carries a non-empty ID. Because the method is an iterator, no
 * query runs until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class ExtensionValidator 
        : PersistenceValidator<Extension>
    {
        /// <summary>
        /// Searched only on Post, for other extensions that share this entity's key.
        /// </summary>
        private readonly IModelRepository<Extension> _repositoryExtension;
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<User> _repositoryUser;
        /// <summary>
        /// Confirms that the referenced file extension whitelist is stored.
        /// </summary>
        private readonly IModelRepository<FileExtensionWhiteList> _repositoryFileExtensionWhiteList;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(Extension entity, ValidatorPersistenceOperation operation)
        {
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            
            // The name limit here is 200 characters. A null or empty name gives one rule, while a
            // 250-character name containing a pipe gives two.
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length > 200)
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            
            if (String.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            
            // Rejects names that contain path and wildcard characters (backslash, slash, colon,
            // asterisk, question mark, double quote, angle brackets, pipe) or ASCII control
            // characters.
            if (!String.IsNullOrEmpty(entity.Name) && !Regex.IsMatch(@entity.Name, @"^[^\\/:*?""<>|\x00-\x1f]+$", RegexOptions.IgnoreCase))
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            

            // A null owner and an owner with Guid.Empty are both unset and give one rule. Only a
            // set ID is looked up in the user repository.
            if (entity.Owner == null || entity.Owner.ID == default(Guid))
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));            

            if (entity.Owner != null && entity.Owner.ID != default(Guid) && !_repositoryUser.ExistsByID(entity.Owner.ID))
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: " + entity.Owner.ID.ToString()));            

            // The whitelist reference is mandatory. Null or Guid.Empty yields one rule, and a set
            // ID that the whitelist repository does not know yields one rule naming that ID.
            if (entity.WhiteList == null || entity.WhiteList.ID == default(Guid))
                yield return new BrokenRule(entity, "WhiteList", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "whiteList"));            

            if (entity.WhiteList != null && entity.WhiteList.ID != default(Guid) && !_repositoryFileExtensionWhiteList.ExistsByID(entity.WhiteList.ID))
                yield return new BrokenRule(entity, "WhiteList", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "whiteList with NonExisting GuID: " + entity.WhiteList.ID.ToString()));            

            // On Post only, any stored extension that matches the key expression but has a
            // different ID counts as an index violation. A match with the entity's own ID is
            // ignored.
            if (operation == ValidatorPersistenceOperation.Post && _repositoryExtension.GetAll(entity.GetKeyExpression()).Any(x => x.ID != entity.ID))
                yield return new BrokenRule(entity, () => QRS.repository_core_validation_templates_validator_index_violation);            


            // Rules from each custom property value arrive through the out parameter and are
            // yielded as they are, before the set-wide check below.
            foreach (var property in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> brokenRules;
                _validatorCustomProperties.ValidatePersistence(property, operation, out brokenRules);

                foreach (var brokenRule in brokenRules)
                    yield return brokenRule;
            }

            // Checks the extension's custom properties together, after each value has passed or
            // failed on its own.
            foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
                yield return brokenRule;
        }

        public ExtensionValidator(
            IModelRepository<Extension> repositoryExtension,
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<User> repositoryUser,
            IModelRepository<FileExtensionWhiteList> repositoryFileExtensionWhiteList)
        {
            _repositoryExtension = repositoryExtension;
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryUser = repositoryUser;
            _repositoryFileExtensionWhiteList = repositoryFileExtensionWhiteList;
        }
    }
}
