/*
 * Checks an AppContent before it is persisted and returns one broken rule per failed check instead
 * of throwing. The App reference and the WhiteList reference must each be set with a non-empty ID,
 * and that ID must exist in its repository. Rules are produced lazily through yield, so the
 * repository lookups run only while the caller enumerates the result.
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
    internal class AppContentValidator : PersistenceValidator<Domain.Model.AppContent>
    {
        private readonly IModelRepository<Domain.Model.App> _repositoryApp;
        private readonly IModelRepository<Domain.Model.FileExtensionWhiteList> _repositoryFileExtensionWhiteList;

        /// <summary>
        /// Each reference gets two tests that cannot both fire, so it yields at most one rule. For
        /// example, an App whose ID is Guid.Empty gives the plain "app" rule and never reaches
        /// ExistsByID.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(Domain.Model.AppContent entity, ValidatorPersistenceOperation operation)
        {
            if (entity.App == null || entity.App?.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.App), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app"));
            }

            if (entity.App != null && entity.App?.ID != Guid.Empty && !this._repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.App), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID.ToString()));
            }

            if (entity.WhiteList == null || entity.WhiteList?.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, nameof(entity.WhiteList), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "whiteList"));
            }

            // ExistsByID is reached only when the WhiteList is non-null and has a real ID. The
            // failing ID is appended to the message text.
            if (entity.WhiteList != null && entity.WhiteList?.ID != Guid.Empty && !this._repositoryFileExtensionWhiteList.ExistsByID(entity.WhiteList.ID))
            {
                yield return new BrokenRule(entity, nameof(entity.WhiteList), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "whiteList with NonExisting GuID: " + entity.WhiteList.ID.ToString()));
            }
        }

        /// <summary>
        /// Both repositories are kept in readonly fields and serve only the existence lookups.
        /// </summary>
        public AppContentValidator(IModelRepository<App> repositoryApp, IModelRepository<FileExtensionWhiteList> repositoryFileExtensionWhiteList)
        {
            this._repositoryApp = repositoryApp;
            this._repositoryFileExtensionWhiteList = repositoryFileExtensionWhiteList;
        }
    }
}
