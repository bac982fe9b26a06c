/*
 * Checks a LicenseUserAccessType before it is persisted and yields one broken rule per failed
 * check rather than stopping at the first. It applies length limits to the two optional
 * deleted-user fields. If a User is attached, it checks that reference against the user repository
 * injected through the constructor. A missing User is allowed.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

#pragma warning disable 1591

namespace Repository.Core.Validation
{
    internal class LicenseUserAccessTypeValidator : PersistenceValidator<LicenseUserAccessType>
    {
        /// <summary>
        /// User repository supplied by the constructor; used only to confirm that a referenced user
        /// ID exists.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;

        /// <summary>
        /// Because this is an iterator, no check and no repository query runs until the caller
        /// enumerates the result. The operation argument is not read here, so creates and updates
        /// get the same checks.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseUserAccessType entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.DeletedUserId))
            {
                if (entity.DeletedUserId.Length < 1)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.DeletedUserId),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "deletedUserId" }));
                }

                // Null or empty values skip this block, so the field is optional. A value of 256
                // characters or more yields one rule naming DeletedUserId.
                if (entity.DeletedUserId.Length > 255)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.DeletedUserId),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "deletedUserId" }));
                }
            }

            if (!string.IsNullOrEmpty(entity.DeletedUserDirectory))
            {
                if (entity.DeletedUserDirectory.Length < 1)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.DeletedUserDirectory),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "deletedUserDirectory" }));
                }

                // Same rule as for DeletedUserId: optional, with at most 255 characters when
                // present.
                if (entity.DeletedUserDirectory.Length > 255)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.DeletedUserDirectory),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "deletedUserDirectory" }));
                }
            }

            // A null User yields no rule from either User block. A User carrying Guid.Empty gets
            // the "EMPTY" rule here and no repository lookup below.
            if (entity.User != null)
            {
                if (entity.User.ID == System.Guid.Empty)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.User),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "user with EMPTY GuID" }));
                }
            }

            if (entity.User != null)
            {
                if (entity.User.ID != System.Guid.Empty)
                {
                    // Runs only for a non-empty ID and costs one repository query per enumeration.
                    // The missing ID is written into the message text, for example "user with
                    // NonExisting GuID: " followed by the Guid string.
                    if (!_repositoryUser.ExistsByID(entity.User.ID))
                    {
                        yield return new BrokenRule(entity,
                            nameof(entity.User),
                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                new object[] { $@"user with NonExisting GuID: {entity.User.ID.ToString()}" }));
                    }
                }
            }
        }

        public LicenseUserAccessTypeValidator(
            IModelRepository<User> repositoryUser)
        {
            _repositoryUser = repositoryUser;
        }
    }
}
