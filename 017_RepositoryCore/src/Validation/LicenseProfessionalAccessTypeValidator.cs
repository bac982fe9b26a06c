/*
 * Checks a LicenseProfessionalAccessType before persistence. It length-checks the optional
 * deleted-user fields and confirms through an injected user repository that a referenced User
 * exists. Each failed check yields its own BrokenRule with the shared invalid-value template. The
 * iterator runs lazily, so the repository is queried only when enumeration reaches that check.
 */
using System.Collections.Generic;
using System;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class LicenseProfessionalAccessTypeValidator : PersistenceValidator<LicenseProfessionalAccessType>
    {
        /// <summary>
        /// Queried only to confirm, by ID, that a referenced user exists.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseProfessionalAccessType entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.DeletedUserId) && entity.DeletedUserId.Length < 1)
            {
                yield return new BrokenRule(entity, "DeletedUserId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "deletedUserId" }));
            }

            // DeletedUserId may be null or empty; a non-empty value fails only above 255
            // characters.
            if (!string.IsNullOrEmpty(entity.DeletedUserId) && entity.DeletedUserId.Length > 255)
            {
                yield return new BrokenRule(entity, "DeletedUserId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "deletedUserId" }));
            }

            if (!string.IsNullOrEmpty(entity.DeletedUserDirectory) && entity.DeletedUserDirectory.Length < 1)
            {
                yield return new BrokenRule(entity, "DeletedUserDirectory", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "deletedUserDirectory" }));
            }

            // DeletedUserDirectory follows the same rule: it is optional, with at most 255
            // characters when present.
            if (!string.IsNullOrEmpty(entity.DeletedUserDirectory) && entity.DeletedUserDirectory.Length > 255)
            {
                yield return new BrokenRule(entity, "DeletedUserDirectory", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "deletedUserDirectory" }));
            }

            // A null User is accepted. A User carrying an empty GUID is rejected without touching
            // the repository.
            if (entity.User != null && entity.User.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "User", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "user with EMPTY GuID" }));
            }
            if (entity.User != null && entity.User.ID != Guid.Empty)
            {
                // Only non-empty IDs reach the lookup, and the rule's message includes the ID that
                // was not found.
                if (!this._repositoryUser.ExistsByID(entity.User.ID))
                {
                    yield return new BrokenRule(entity, "User", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { $"user with NonExisting GuID: {entity.User.ID.ToString()}" }));
                }
            }
        }

        /// <summary>
        /// The repository is stored as given, with no null check.
        /// </summary>
        public LicenseProfessionalAccessTypeValidator(IModelRepository<User> repositoryUser)
        {
            this._repositoryUser = repositoryUser;
        }
    }
}
