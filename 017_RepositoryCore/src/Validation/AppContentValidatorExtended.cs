/*
 * Extends the base app-content validation with a check that an update keeps the file-extension
 * white list the content was stored with. The method is an iterator, so nothing runs until the
 * caller enumerates it. Base rules come out first, then the stored copy is read through the
 * repository and compared with the incoming entity.
 */
using System.Collections.Generic;

#region Repository

using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

#endregion

namespace Repository.Core.Validation
{
    internal class AppContentValidatorExtended : AppContentValidator
    {
        /// <summary>
        /// Used only to read the currently stored version of the entity while an update is being
        /// validated.
        /// </summary>
        private readonly IModelRepository<AppContent> _repositoryAppContent;


        public AppContentValidatorExtended(
            IModelRepository<AppContent> repositoryAppContent,
            IModelRepository<App> repositoryApp,
            IModelRepository<FileExtensionWhiteList> repositoryFileExtensionWhiteList)
            : base(repositoryApp, repositoryFileExtensionWhiteList)
        {
            _repositoryAppContent = repositoryAppContent;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(AppContent entity,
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


            // Only updates look up the stored copy; on create it stays null, so the white-list
            // check below is skipped.
            var oldEntity = operation == ValidatorPersistenceOperation.Update ? _repositoryAppContent.GetOrDefault(entity.ID) : null;
            if (oldEntity?.WhiteList != null)
            {
                if (entity.WhiteList == null || !entity.WhiteList.ID.Equals(oldEntity.WhiteList.ID))
                {
                    // Cannot modify FileReference.WhiteList 
                    yield return new BrokenRule(entity, "WhiteList", () => QRS.repository_core_validation_appcontentvalidatorextended_cannot_modify_whitelistreference);
                }
            }
        }
    }
}
