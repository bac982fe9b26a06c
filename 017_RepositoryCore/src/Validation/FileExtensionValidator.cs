/*
 * Checks a file extension record before persistence: its name must not be empty, and its MIME type
 * reference must be set and stored in the MIME type repository. Failed checks are yielded lazily,
 * one broken rule each.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class FileExtensionValidator 
        : PersistenceValidator<FileExtension>
    {
        /// <summary>
        /// Only used to look up whether the referenced MIME type ID is stored.
        /// </summary>
        private readonly IModelRepository<MimeType> _repositoryMimeType;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(FileExtension entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            
            // Only presence is checked for Name here. There is no upper length limit or character
            // filter, so any non-empty text passes.
            if (string.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            

            // A null MIME type and Guid.Empty both count as unset. Only a set ID triggers the
            // repository lookup, so at most one MimeType rule is yielded.
            if (entity.MimeType == null || entity.MimeType.ID == default(Guid))
                yield return new BrokenRule(entity, "MimeType", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "mimeType"));            

            if (entity.MimeType != null && entity.MimeType.ID != default(Guid) && !_repositoryMimeType.ExistsByID(entity.MimeType.ID))
                yield return new BrokenRule(entity, "MimeType", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "mimeType with NonExisting GuID: " + entity.MimeType.ID.ToString()));            

        }

        public FileExtensionValidator(
            IModelRepository<MimeType> repositoryMimeType)
        {
            _repositoryMimeType = repositoryMimeType;
        }
    }
}
