/*
 * Checks an AppObject before it is persisted and yields one broken rule per failed check, each
 * naming the property and wrapping the shared invalid-value template with a short detail. Text
 * fields get length caps, ObjectType is required, Owner and App must be set and exist in their
 * repositories, and File is optional but must exist when set. The method is an iterator, so the
 * checks and repository lookups run only as a caller enumerates the result, in the order written.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Repository.Core.Validation.Common;

namespace Repository.Core.Validation
{
    internal class AppObjectValidator : PersistenceValidator<AppObject>
    {
        /// <summary>
        /// Repositories used only for existence lookups of the referenced owner, app and file IDs;
        /// the constructor sets them once.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;
        private readonly IModelRepository<App> _repositoryApp;
        private readonly IModelRepository<FileReference> _repositoryFileReference;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(AppObject entity, ValidatorPersistenceOperation operation)
        {
            // Null or empty text passes the length caps; only a value over the cap is reported,
            // such as a 513-character description here.
            if (!String.IsNullOrEmpty(entity.Description) && entity.Description.Length > 512)
            {
                yield return new BrokenRule(entity, "Description", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "description"));
            }
            if (!String.IsNullOrEmpty(entity.Attributes) && entity.Attributes.Length > 1024)
            {
                yield return new BrokenRule(entity, "Attributes", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "attributes"));
            }
            if (String.IsNullOrEmpty(entity.ObjectType))
            {
                yield return new BrokenRule(entity, "ObjectType", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "objectType"));
            }
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length > 2560)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            // The two Owner checks exclude each other: a missing owner or empty ID gives the plain
            // rule, while a set ID that the user repository does not know gives the rule carrying
            // that ID, so at most one Owner rule is yielded.
            if (entity.Owner == null || entity.Owner.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));
            }
            if (entity.Owner != null && entity.Owner.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.Owner.ID))
            {
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: " + entity.Owner.ID.ToString()));
            }
            if (entity.App == null || entity.App.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "App", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app"));
            }
            if (entity.App != null && entity.App.ID != Guid.Empty && !_repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, "App", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID.ToString()));
            }
            // Unlike Owner and App, a null File yields nothing; only a present File with an empty
            // ID, or with an ID absent from the file repository, is reported.
            if (entity.File != null && entity.File.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "File", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "file with EMPTY GuID"));
            }
            if (entity.File != null && entity.File.ID != Guid.Empty && !_repositoryFileReference.ExistsByID(entity.File.ID))
            {
                yield return new BrokenRule(entity, "File", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "file with NonExisting GuID: " + entity.File.ID.ToString()));
            }
        }

        public AppObjectValidator(IModelRepository<User> repositoryUser, IModelRepository<App> repositoryApp, IModelRepository<FileReference> repositoryFileReference)
        {
            this._repositoryUser = repositoryUser;
            this._repositoryApp = repositoryApp;
            this._repositoryFileReference = repositoryFileReference;
        }
    }
}
