/*
 * Validates extensions as the base does, and also refuses an update that removes or replaces the
 * white list recorded on the stored extension. Iteration is deferred: the repository lookup
 * happens only when the returned sequence is enumerated, after the base rules have been passed
 * through.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class ExtensionValidatorExtended : ExtensionValidator
    {
        /// <summary>
        /// Source of the stored extension, read by ID when an update is validated.
        /// </summary>
        private readonly IModelRepository<Extension> _repositoryExtension;

        public ExtensionValidatorExtended(
            IModelRepository<Extension> repositoryExtension,
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator, 
            IModelRepository<User> repositoryUser, 
            IModelRepository<FileExtensionWhiteList> repositoryFileExtensionWhiteList)
            : base(repositoryExtension, validatorCustomProperties, customPropertiesValidator, repositoryUser,repositoryFileExtensionWhiteList)
        {
            _repositoryExtension = repositoryExtension;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(Extension entity,
            ValidatorPersistenceOperation operation)
        {
            // Base rules are passed through unchanged and ahead of this class's own rule.
            var brokenRules = base.ValidatePersistence(entity, operation);

            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }


            var oldEntity = operation == ValidatorPersistenceOperation.Update ? _repositoryExtension.GetOrDefault(entity.ID) : null;
            if (oldEntity?.WhiteList != null)
            {
                // Comparison is by white-list ID, not by reference, so a new object carrying the
                // same ID is accepted; a null new white list counts as a change.
                if (entity.WhiteList == null || !entity.WhiteList.ID.Equals(oldEntity.WhiteList.ID))
                {
                    // Cannot modify FileReference.WhiteList 
                    yield return new BrokenRule(entity, "WhiteList", () => QRS.repository_core_validation_extensionvalidatorextended_cannot_modify_whitelistreference);
                }
            }
        }
    }
}
