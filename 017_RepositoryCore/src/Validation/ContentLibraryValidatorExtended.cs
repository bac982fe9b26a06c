/*
 * Adds to content-library validation a rule that an update may not drop or swap the white list
 * already attached to the stored library. Base rules are yielded first. Then the stored library is
 * fetched by ID and its white-list ID is compared with the incoming one. A library stored without
 * a white list may gain one freely.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class ContentLibraryValidatorExtended : ContentLibraryValidator
    {
        private readonly IModelRepository<ContentLibrary> _repositoryContentLibrary;

        public ContentLibraryValidatorExtended(
            IModelRepository<ContentLibrary> repositoryContentLibrary,
            IEntityValidator<CustomPropertyValue> validatorCustomProperties, 
            ICustomPropertiesValidator customPropertiesValidator, 
            IModelRepository<User> repositoryUser, 
            IModelRepository<FileExtensionWhiteList> repositoryFileExtensionWhiteList)
            : base(repositoryContentLibrary, validatorCustomProperties, customPropertiesValidator, repositoryUser,repositoryFileExtensionWhiteList)
        {
            _repositoryContentLibrary = repositoryContentLibrary;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence
            (ContentLibrary entity, ValidatorPersistenceOperation operation)
        {
            // The base may hand back null instead of an empty sequence, hence the null guard
            // before re-yielding.
            var brokenRules = base.ValidatePersistence(entity, operation);

            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            var oldEntity = operation == ValidatorPersistenceOperation.Update ? _repositoryContentLibrary.GetOrDefault(entity.ID) : null;
            if (oldEntity?.WhiteList != null)
            {
                // Example: a stored white list with ID A and an incoming A passes; an incoming B,
                // or no white list at all, yields one broken rule on the WhiteList property.
                if (entity.WhiteList == null || !entity.WhiteList.ID.Equals(oldEntity.WhiteList.ID))
                {
                    // Cannot update FileReference.WhiteList 
                    yield return new BrokenRule(entity, "WhiteList", () => QRS.repository_core_validation_contentlibraryvalidatorextended_cannot_modify_whitelistreference);
                }
            }
        }

     
    }
}
