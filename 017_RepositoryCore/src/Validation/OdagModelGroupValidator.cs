/*
 * Validates an OdagModelGroup before persistence and yields one BrokenRule per failed check. It
 * applies the same name rules as the link validator: the name is required, at most 255 characters,
 * and free of the excluded characters. Description is capped at 512 characters. An owner is
 * required whose non-empty ID the user repository reports as existing. The operation argument is
 * not consulted, so add and update are checked alike.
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
    internal class OdagModelGroupValidator : PersistenceValidator<OdagModelGroup>
    {
        #region Overrides of PersistenceValidator<OdagModelGroup>

        protected override IEnumerable<IBrokenRule> ValidatePersistence(OdagModelGroup entity, ValidatorPersistenceOperation operation)
        {
            if (!String.IsNullOrEmpty(entity.Name) &&
                entity.Name.Length < 1)
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));

            if (!String.IsNullOrEmpty(entity.Name) &&
                entity.Name.Length > 255)
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));

            // A null or empty name is reported only here, because the length and pattern checks
            // around it all require a non-empty name.
            if (String.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));

            // The name must consist entirely of characters outside the excluded set of backslash,
            // slash, colon, asterisk, question mark, double quote, angle brackets, pipe and
            // control characters.
            if (!String.IsNullOrEmpty(entity.Name) && !Regex.IsMatch(entity.Name, "^[^\\\\/:*?\"<>|\\x00-\\x1f]+$", RegexOptions.IgnoreCase))
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            // Description is optional: null or empty passes, and only text longer than 512
            // characters, for example 513, is reported.
            if (!String.IsNullOrEmpty(entity.Description) &&
                entity.Description.Length > 512)
                yield return new BrokenRule(entity, "Description", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "description"));

            // For Owner, at most one rule fires. A missing reference or an empty ID gives this
            // rule; otherwise an ID unknown to the user repository gives the next one, whose
            // message carries the ID.
            if (entity.Owner == null || entity.Owner.ID == Guid.Empty)
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));

            if (entity.Owner != null && entity.Owner.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.Owner.ID))
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: " + entity.Owner.ID));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The user repository is stored as given and is read only by the owner existence check.
        /// </summary>
        public OdagModelGroupValidator(IModelRepository<User> repositoryUser)
        {
            _repositoryUser = repositoryUser;
        }

        #endregion

        #region Members

        readonly IModelRepository<User> _repositoryUser;

        #endregion
    }
}
