/*
 * Adds to file-extension validation a rule that an update may not rename the extension. On update
 * the stored extension is loaded by ID and its name is compared with the incoming one, ignoring
 * case. Base rules are yielded before this check.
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
    internal class FileExtensionValidatorExtended : FileExtensionValidator
    {
        private readonly IModelRepository<FileExtension> _repositoryFileExtension;

        public FileExtensionValidatorExtended(IModelRepository<FileExtension> repositoryFileExtension, IModelRepository<MimeType> repositoryMimeType)
            : base(repositoryMimeType)
        {
            _repositoryFileExtension = repositoryFileExtension;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(FileExtension entity,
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


            // Creates never reach the lookup, so a new extension may take any name the base
            // allows.
            if (operation == ValidatorPersistenceOperation.Update)
            {
                var oldEntity = _repositoryFileExtension.GetOrDefault(entity.ID);
                // Example: a stored 'pdf' with an incoming 'PDF' passes, while an incoming 'txt'
                // or null is reported on Name. A stored entry without a name, or no stored entry
                // found, skips the check.
                if (oldEntity?.Name != null && !string.Equals(entity.Name, oldEntity.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // Cannot modify FileExtension.Name 
                    yield return new BrokenRule(entity, "Name", () => QRS.repository_core_validation_fileextensionvalidatorextended_cannot_modify_extension);
                }
            }
        }
    }
}
