/*
 * Validates an AppSeedInfo before persistence, yielding a broken rule when ProductVersion is null
 * or empty and when the App reference is missing or points to an app ID the app repository does
 * not contain.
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
    internal class AppSeedInfoValidator : PersistenceValidator<AppSeedInfo>
    {
        private readonly IModelRepository<App> _repositoryApp;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(AppSeedInfo entity, ValidatorPersistenceOperation operation)
        {
            if (String.IsNullOrEmpty(entity.ProductVersion))
            {
                yield return new BrokenRule(entity, "ProductVersion", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "productVersion"));
            }
            // For App the two checks exclude each other, so a null App or empty ID gives one rule
            // and skips the lookup; the repository is queried only for a non-empty ID, and only
            // when the sequence is enumerated this far.
            if (entity.App == null || entity.App.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "App", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app"));
            }
            if (entity.App != null && entity.App.ID != Guid.Empty && !_repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, "App", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID.ToString()));
            }
        }

        public AppSeedInfoValidator(IModelRepository<App> repositoryApp)
        {
            this._repositoryApp = repositoryApp;
        }
    }
}
