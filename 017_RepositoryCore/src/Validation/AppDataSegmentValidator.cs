/*
 * Validates an AppDataSegment for persistence by yielding a broken rule for each field that fails.
 * MetaDataObject must be non-empty and Name at most 256 characters. Owner and App are required
 * references whose IDs must exist in the user and app repositories. File is optional but, when
 * present, must carry an existing non-empty ID. Checks run in field order and lazily, so
 * repository lookups happen only as the sequence is enumerated, and one entity can return several
 * rules.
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
    internal class AppDataSegmentValidator : PersistenceValidator<Domain.Model.AppDataSegment>
    {
        private readonly IModelRepository<Domain.Model.User> _repositoryUser;
        private readonly IModelRepository<Domain.Model.App> _repositoryApp;
        private readonly IModelRepository<Domain.Model.FileReference> _repositoryFileReference;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(Domain.Model.AppDataSegment entity, ValidatorPersistenceOperation operation)
        {
            // A null or empty MetaDataObject fails, and no length limit is applied to it here.
            if (string.IsNullOrEmpty(entity.MetaDataObject))
            {
                yield return new BrokenRule(entity, nameof(entity.MetaDataObject), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "metaDataObject"));
            }

            // A null or empty Name passes because only length is limited. A 257-character name
            // yields one rule, and a 256-character one yields none.
            if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 256)
            {
                yield return new BrokenRule(entity, nameof(entity.Name), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }

            if (entity.Owner == null || entity.Owner?.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.Owner), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));
            }

            // This runs only when the Owner test above did not fire. A missing owner therefore
            // costs no repository call and yields a single rule.
            if (entity.Owner != null && entity.Owner?.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.Owner.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.Owner), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: " + entity.Owner.ID.ToString()));
            }

            if (entity.App == null || entity.App?.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.App), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app"));
            }

            if (entity.App != null && entity.App?.ID != Guid.Empty && !_repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.App), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID.ToString()));
            }

            // Unlike Owner and App, a null File is allowed. Only a File object with Guid.Empty as
            // its ID is rejected, with its own message, and the lookup below is then skipped.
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
        /// The three repositories are held in readonly fields and are used only for the ExistsByID
        /// lookups.
        /// </summary>
        public AppDataSegmentValidator(IModelRepository<User> repositoryUser, IModelRepository<App> repositoryApp, IModelRepository<FileReference> repositoryFileReference)
        {
            this._repositoryUser = repositoryUser;
            this._repositoryApp = repositoryApp;
            this._repositoryFileReference = repositoryFileReference;
        }
    }
}
