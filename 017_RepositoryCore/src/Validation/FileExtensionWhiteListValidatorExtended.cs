/*
 * Extends white-list validation so that an update cannot change the library type of a stored white
 * list. Base rules are passed through first. Then, for updates only, the stored white list is
 * fetched by ID and its library type is compared with the incoming one.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class FileExtensionWhiteListValidatorExtended : FileExtensionWhiteListValidator
    {
        /// <summary>
        /// Read-only source of the stored white list, used only during updates.
        /// </summary>
        private readonly IModelRepository<FileExtensionWhiteList> _repositoryFileExtensionWhiteList;

        public FileExtensionWhiteListValidatorExtended(IModelRepository<FileExtensionWhiteList> repositoryFileExtensionWhiteList)
            : base()
        {
            _repositoryFileExtensionWhiteList = repositoryFileExtensionWhiteList;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(FileExtensionWhiteList entity,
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


            if (operation == ValidatorPersistenceOperation.Update)
            {
                var oldEntity = _repositoryFileExtensionWhiteList.GetOrDefault(entity.ID);
                // When no stored record is found there is nothing to compare against, so no rule
                // is added.
                if (oldEntity != null)
                {
                    var oldLibraryType = oldEntity.LibraryType;
                    // Equals is called on the incoming value; any difference from the stored
                    // library type produces one rule on LibraryType.
                    if (!entity.LibraryType.Equals(oldLibraryType))
                    {
                        // Cannot modify FileExtensionWhiteList.LibraryType 
                        yield return new BrokenRule(entity, "LibraryType", () => QRS.repository_core_validation_fileextensionwhitelistvalidatorextended_cannot_modify_librarytype);
                    }
                }
            }
        }
    }

}
