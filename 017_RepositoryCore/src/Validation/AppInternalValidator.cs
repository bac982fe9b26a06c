/*
 * Validates an AppInternal before it is persisted and yields a broken rule for each failed check.
 * Name may be absent but may not exceed 256 characters. The App reference is required and must
 * exist in the app repository. File is optional but must point to an existing non-empty ID when
 * set. Rules are yielded lazily, so lookups run during enumeration.
 */
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common;

namespace Repository.Core.Validation
{
    internal class AppInternalValidator : PersistenceValidator<Domain.Model.AppInternal>
    {
        private readonly IModelRepository<Domain.Model.App> _repositoryApp;
        private readonly IModelRepository<Domain.Model.FileReference> _repositoryFileReference;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(Domain.Model.AppInternal entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 256)
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            // A null App and an App with an empty ID give the same "app" rule. The existence test
            // below excludes both cases, so at most one App rule appears.
            if (entity.App == null || entity.App?.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.App), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app"));
            }

            if (entity.App != null && entity.App?.ID != Guid.Empty && !_repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.App), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID.ToString()));
            }

            // File may be null. Only a File present with Guid.Empty fails, and in that case the
            // existence lookup below is skipped.
            if (entity.File != null && entity.File?.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.File), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "file with EMPTY GuID"));
            }

            if (entity.File != null && entity.File?.ID != Guid.Empty && !_repositoryFileReference.ExistsByID(entity.File.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.File), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "file with NonExisting GuID: " + entity.File.ID.ToString()));
            }
        }

        /// <summary>
        /// Stores the app and file-reference repositories that the existence checks use.
        /// </summary>
        public AppInternalValidator(IModelRepository<App> repositoryApp, IModelRepository<FileReference> repositoryFileReference)
        {
            this._repositoryApp = repositoryApp;
            this._repositoryFileReference = repositoryFileReference;
        }
    }
}
