/*
 * Adds to shared-content validation a rule that an update keeps the white list recorded on the
 * stored item. The validator passes the base rules through. Then, for updates only, it loads the
 * stored shared content by ID and compares white-list IDs, and any drop or swap yields one rule on
 * WhiteList.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class SharedContentValidatorExtended : SharedContentValidator
    {
        /// <summary>
        /// Only read, to fetch the stored item when an update is validated; the base receives the
        /// other repositories but not this one.
        /// </summary>
        private readonly IModelRepository<SharedContent> _repositorySharedContent;

        public SharedContentValidatorExtended(
            IModelRepository<SharedContent> repositorySharedContent,
            IEntityValidator<CustomPropertyValue> validatorCustomProperties, 
            IEntityValidator<SharedContentMetaData> validatorMetaData,
            ICustomPropertiesValidator customPropertiesValidator, 
            IModelRepository<User> repositoryUser,
            IModelRepository<FileExtensionWhiteList> repositoryFileExtensionWhiteList)
            : base(validatorCustomProperties, validatorMetaData, customPropertiesValidator, repositoryUser, repositoryFileExtensionWhiteList)
        {
            _repositorySharedContent = repositorySharedContent;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(SharedContent entity,
            ValidatorPersistenceOperation operation)
        {
            var brokenRules = base.ValidatePersistence(entity, operation);

            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            var oldEntity = operation == ValidatorPersistenceOperation.Update ? _repositorySharedContent.GetOrDefault(entity.ID) : null;
            // Nothing is checked when no stored item is found or it has no white list, so one may
            // be attached on a later update. Example: a stored ID A with an incoming B gives one
            // rule.
            if (oldEntity?.WhiteList != null)
            {
                if (entity.WhiteList == null || !entity.WhiteList.ID.Equals(oldEntity.WhiteList.ID))
                {
                    // Cannot modify FileReference.WhiteList 
                    yield return new BrokenRule(entity, "WhiteList", () => QRS.repository_core_validation_sharedcontentvalidatorextended_cannot_modify_whitelistreference);
                }
            }
        }
    }
}
