/*
 * Validates a LicenseLoginAccessUsage and its Sessions before persistence. It combines length and
 * host-name checks, existence lookups for the referenced User and LoginAccessType through injected
 * repositories, and delegation of each session to an injected session validator. The entity's own
 * rules come first, followed by each session's rules in collection order. All rules are streamed
 * through one iterator, so repository queries and session validation happen only while the caller
 * enumerates.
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
    internal class LicenseLoginAccessUsageValidator : PersistenceValidator<LicenseLoginAccessUsage>
    {
        /// <summary>
        /// Applied to every element of Sessions; the rules it returns are passed through unchanged.
        /// </summary>
        private readonly IEntityValidator<LicenseLoginAccessUsageSession> _validatorSessions;
        /// <summary>
        /// Used only to confirm that a referenced user exists by ID.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;
        /// <summary>
        /// Used only to confirm that a referenced login access type exists by ID.
        /// </summary>
        private readonly IModelRepository<LicenseLoginAccessType> _repositoryLicenseLoginAccessType;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseLoginAccessUsage entity, ValidatorPersistenceOperation operation)
        {
            // HostName is optional here: null or empty passes this check, and a non-empty name may
            // have up to 255 characters.
            if (!string.IsNullOrEmpty(entity.HostName) && entity.HostName.Length > 255)
            {
                yield return new BrokenRule(entity, "HostName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "hostName" }));
            }

            // This check runs independently of the length check above, so one HostName value can
            // yield two HostName rules when both checks fail.
            if (!HostnameIsValid(entity.HostName, false))
            {
                yield return new BrokenRule(entity, "HostName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "hostName" }));
            }

            if (!string.IsNullOrEmpty(entity.ServerNodeConfigurationId) && entity.ServerNodeConfigurationId.Length > 40)
            {
                yield return new BrokenRule(entity, "ServerNodeConfigurationId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serverNodeConfigurationId" }));
            }

            // Filled by the session validator's out parameter on each pass of the session loop.
            IEnumerable<IBrokenRule> entityValidationResultList;

            // A null User is allowed. A User with an empty GUID is reported without a lookup, and
            // the two conditions exclude each other, so at most one User rule results.
            if (entity.User != null && entity.User.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "User", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "user with EMPTY GuID" }));
            }
            if (entity.User != null && entity.User.ID != Guid.Empty)
            {
                // The repository is queried only for a non-empty ID, and the message embeds the
                // missing ID.
                if (!this._repositoryUser.ExistsByID(entity.User.ID))
                {
                    yield return new BrokenRule(entity, "User", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { $"user with NonExisting GuID: {entity.User.ID.ToString()}" }));
                }
            }

            // LoginAccessType follows the same pattern: null is allowed, an empty ID fails
            // directly, and any other ID must exist.
            if (entity.LoginAccessType != null && entity.LoginAccessType.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "LoginAccessType", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "loginAccessType with EMPTY GuID" }));
            }
            if (entity.LoginAccessType != null && entity.LoginAccessType.ID != Guid.Empty)
            {
                if (!this._repositoryLicenseLoginAccessType.ExistsByID(entity.LoginAccessType.ID))
                {
                    yield return new BrokenRule(entity, "LoginAccessType", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { $"loginAccessType with NonExisting GuID: {entity.LoginAccessType.ID.ToString()}" }));
                }
            }

            // Sessions must not be null, since foreach over null throws; an empty collection adds
            // no rules.
            foreach (var element in entity.Sessions)
            {
                // The operation is forwarded, so each session is validated for the same
                // persistence operation as its parent usage.
                _validatorSessions.ValidatePersistence(element, operation, out entityValidationResultList);

                foreach (var item in entityValidationResultList)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Dependencies are stored exactly as given, with no null checks here.
        /// </summary>
        public LicenseLoginAccessUsageValidator(IEntityValidator<LicenseLoginAccessUsageSession> validatorSessions, IModelRepository<User> repositoryUser, IModelRepository<LicenseLoginAccessType> repositoryLicenseLoginAccessType)
        {
            this._validatorSessions = validatorSessions;
            this._repositoryUser = repositoryUser;
            this._repositoryLicenseLoginAccessType = repositoryLicenseLoginAccessType;
        }
    }
}
