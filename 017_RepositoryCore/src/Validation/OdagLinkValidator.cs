/*
 * Validates an OdagLink before persistence, yielding a BrokenRule for each failed check rather
 * than stopping at the first. The name is required, capped at 255 characters and restricted by a
 * character pattern. The template app's original name is capped at 255 characters. The owner must
 * be set and exist in the user repository. The template app is optional, but when present its ID
 * must be non-empty and known to the app repository. No duplicate-key check is made, and the
 * operation argument is not consulted, so add and update are checked alike.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Garvovex.Sense.Common;

namespace Repository.Core.Validation
{
    internal class OdagLinkValidator : PersistenceValidator<OdagLink>
    {
        #region Overrides of PersistenceValidator<OdagLink>

        /// <summary>
        /// The checks are independent, so one name can break several rules: a 300-character name
        /// containing a colon yields both the length rule and the pattern rule.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(OdagLink entity, ValidatorPersistenceOperation operation)
        {
            if (!String.IsNullOrEmpty(entity.Name) &&
                entity.Name.Length < 1)
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));

            if (!String.IsNullOrEmpty(entity.Name) &&
                entity.Name.Length > 255)
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));

            // This check makes Name mandatory. Null and empty strings both land here and skip the
            // length and pattern checks, which all require a non-empty name.
            if (String.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));

            // The pattern must match the whole name. It rejects backslash, slash, colon, asterisk,
            // question mark, double quote, angle brackets, pipe and the control characters 0x00 to
            // 0x1F; IgnoreCase has no effect on this set.
            if (!String.IsNullOrEmpty(entity.Name) && !Regex.IsMatch(entity.Name, "^[^\\\\/:*?\"<>|\\x00-\\x1f]+$", RegexOptions.IgnoreCase))
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            if (!String.IsNullOrEmpty(entity.TemplateAppOrigName) &&
                entity.TemplateAppOrigName.Length < 1)
                yield return new BrokenRule(entity, "TemplateAppOrigName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "templateAppOrigName"));

            if (!String.IsNullOrEmpty(entity.TemplateAppOrigName) &&
                entity.TemplateAppOrigName.Length > 255)
                yield return new BrokenRule(entity, "TemplateAppOrigName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "templateAppOrigName"));

            // For Owner, at most one rule fires. A missing reference or an empty ID gives this
            // rule; otherwise an ID that the user repository does not report gives the next one,
            // which carries the ID.
            if (entity.Owner == null || entity.Owner.ID == Guid.Empty)
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));

            if (entity.Owner != null && entity.Owner.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.Owner.ID))
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: " + entity.Owner.ID));

            // A null TemplateApp produces no rule, so a link may have no template app. Only a
            // present reference with an empty ID, or an ID the app repository does not report, is
            // rejected.
            if (entity.TemplateApp != null && entity.TemplateApp.ID == Guid.Empty)
                yield return new BrokenRule(entity, "TemplateApp", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "templateApp with EMPTY GuID"));

            if (entity.TemplateApp != null && entity.TemplateApp.ID != Guid.Empty && !_repositoryApp.ExistsByID(entity.TemplateApp.ID))
                yield return new BrokenRule(entity, "TemplateApp", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "templateApp with NonExisting GuID: " + entity.TemplateApp.ID));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both repositories are stored as given and are read only by the owner and template app
        /// existence checks.
        /// </summary>
        public OdagLinkValidator(IModelRepository<User> repositoryUser, IModelRepository<App> repositoryApp)
        {
            _repositoryUser = repositoryUser;
            _repositoryApp = repositoryApp;
        }

        #endregion

        #region Members

        readonly IModelRepository<User> _repositoryUser;
        readonly IModelRepository<App> _repositoryApp;

        #endregion
    }
}
