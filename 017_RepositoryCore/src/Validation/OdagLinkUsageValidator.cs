/*
 * Checks an OdagLinkUsage before it is persisted and reports each problem as a BrokenRule instead
 * of throwing. The selection app's original name is bounded in length. The link and the selection
 * app must both be set, with a non-empty ID that their repositories report as existing. On add or
 * update, no other usage may match the entity's key. The three repositories come from the
 * constructor and are only read during validation.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Garvovex.Sense.Common;

namespace Repository.Core.Validation
{
    internal class OdagLinkUsageValidator : PersistenceValidator<OdagLinkUsage>
    {
        #region Overrides of PersistenceValidator<OdagLinkUsage>

        /// <summary>
        /// Because this is an iterator, its checks run only as the caller enumerates the result.
        /// Repository lookups therefore happen lazily, and a caller that stops after the first rule
        /// skips the remaining checks.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(OdagLinkUsage entity, ValidatorPersistenceOperation operation)
        {
            if (!String.IsNullOrEmpty(entity.SelectionAppOrigName) &&
                entity.SelectionAppOrigName.Length < 1)
                yield return new BrokenRule(entity, "SelectionAppOrigName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "selectionAppOrigName"));

            // A null or empty name passes; only a non-empty name longer than 255 characters is
            // reported.
            if (!String.IsNullOrEmpty(entity.SelectionAppOrigName) &&
                entity.SelectionAppOrigName.Length > 255)
                yield return new BrokenRule(entity, "SelectionAppOrigName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "selectionAppOrigName"));

            // The presence check and the existence check below are guarded so that at most one
            // rule fires for Link. A null link or an empty ID gives this rule; a set ID that the
            // repository does not report gives the next one, whose message names the ID.
            if (entity.Link == null || entity.Link.ID == Guid.Empty)
                yield return new BrokenRule(entity, "Link", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "link"));

            if (entity.Link != null && entity.Link.ID != Guid.Empty && !_repositoryOdagLink.ExistsByID(entity.Link.ID))
                yield return new BrokenRule(entity, "Link", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "link with NonExisting GuID: " + entity.Link.ID));

            // SelectionApp follows the same two-step pattern as Link, with the app repository
            // doing the existence lookup.
            if (entity.SelectionApp == null || entity.SelectionApp.ID == Guid.Empty)
                yield return new BrokenRule(entity, "SelectionApp", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "selectionApp"));

            if (entity.SelectionApp != null && entity.SelectionApp.ID != Guid.Empty && !_repositoryApp.ExistsByID(entity.SelectionApp.ID))
                yield return new BrokenRule(entity, "SelectionApp", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "selectionApp with NonExisting GuID: " + entity.SelectionApp.ID));

            // The duplicate-key check applies to inserts and updates.
            if (operation == ValidatorPersistenceOperation.Add || operation == ValidatorPersistenceOperation.Update)
            {
                // Rows with the entity's own ID are excluded, so an update that keeps the same key
                // is not reported as clashing with its stored copy.
                if (_repositoryOdagLinkUsage.GetAll(entity.GetKeyExpression(), false, 4294967295L).Any(x => x.ID != entity.ID))
                    yield return new BrokenRule(entity, () => QRS.repository_core_validation_templates_validator_index_violation);
            }
        }


        #endregion

        #region Constructors

        public OdagLinkUsageValidator(IModelRepository<OdagLinkUsage> repositoryOdagLinkUsage, IModelRepository<OdagLink> repositoryOdagLink, IModelRepository<App> repositoryApp)
        {
            _repositoryOdagLinkUsage = repositoryOdagLinkUsage;
            _repositoryOdagLink = repositoryOdagLink;
            _repositoryApp = repositoryApp;
        }

        #endregion

        #region Members

        readonly IModelRepository<OdagLinkUsage> _repositoryOdagLinkUsage;
        readonly IModelRepository<OdagLink> _repositoryOdagLink;
        readonly IModelRepository<App> _repositoryApp;

        #endregion
    }
}
