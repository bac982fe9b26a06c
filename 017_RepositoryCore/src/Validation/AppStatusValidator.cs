/*
 * Validates an AppStatus before persistence: StatusMessage must be non-empty and the App reference
 * must be set and name an app that exists, each failure yielded as a broken rule tagged with the
 * property.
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
    internal class AppStatusValidator : PersistenceValidator<AppStatus>
    {
        private readonly IModelRepository<App> _repositoryApp;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(AppStatus entity, ValidatorPersistenceOperation operation)
        {
            if (String.IsNullOrEmpty(entity.StatusMessage))
            {
                yield return new BrokenRule(entity, "StatusMessage", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "statusMessage"));
            }
            // A null App or empty ID stops at this rule; only a non-empty ID reaches the existence
            // lookup below, whose rule message appends the unknown ID.
            if (entity.App == null || entity.App.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "App", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app"));
            }
            if (entity.App != null && entity.App.ID != Guid.Empty && !_repositoryApp.ExistsByID(entity.App.ID))
            {
                yield return new BrokenRule(entity, "App", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "app with NonExisting GuID: " + entity.App.ID.ToString()));
            }
        }

        public AppStatusValidator(IModelRepository<App> repositoryApp)
        {
            this._repositoryApp = repositoryApp;
        }
    }
}
