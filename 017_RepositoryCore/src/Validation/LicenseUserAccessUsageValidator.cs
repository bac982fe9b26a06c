/*
 * Checks a LicenseUserAccessUsage before persistence and yields a broken rule for each failed
 * check. SessionID and the UserAccessType reference are required. HostName is limited in length
 * and also passed through HostnameIsValid. The referenced access type is checked for existence in
 * the repository injected through the constructor, so the usage must point at a stored
 * LicenseUserAccessType.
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
    internal class LicenseUserAccessUsageValidator : PersistenceValidator<LicenseUserAccessUsage>
    {
        /// <summary>
        /// Access-type repository from the constructor; it is queried only when UserAccessType has
        /// a non-empty ID.
        /// </summary>
        private readonly IModelRepository<LicenseUserAccessType> _repositoryLicenseUserAccessType;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseUserAccessUsage entity, ValidatorPersistenceOperation operation)
        {
            // SessionID is required: null or empty yields a rule, and it has no length limit here.
            if (string.IsNullOrEmpty(entity.SessionID))
            {
                yield return new BrokenRule(entity,
                    nameof(entity.SessionID),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "sessionID" }));
            }

            if (!string.IsNullOrEmpty(entity.HostName))
            {
                // More than 255 characters is rejected. A long name can also fail the
                // HostnameIsValid check below, so one bad HostName can produce two rules.
                if (entity.HostName.Length > 255)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.HostName),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "hostName" }));
                }
            }

            // This check runs even when HostName is null or empty; whether that passes depends on
            // HostnameIsValid and its second argument, false.
            if (!HostnameIsValid(entity.HostName, false))
            {
                yield return new BrokenRule(entity,
                    nameof(entity.HostName),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "hostName" }));
            }

            if (!string.IsNullOrEmpty(entity.ServerNodeConfigurationId))
            {
                // This limit is tighter than the others: at most 40 characters, while null or
                // empty is allowed.
                if (entity.ServerNodeConfigurationId.Length > 40)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.ServerNodeConfigurationId),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "serverNodeConfigurationId" }));
                }
            }

            // A null reference and a Guid.Empty ID both give the same "userAccessType" rule. In
            // both cases the existence lookup below is skipped.
            if (entity.UserAccessType == null || entity.UserAccessType.ID == System.Guid.Empty)
            {
                yield return new BrokenRule(entity,
                    nameof(entity.UserAccessType),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "userAccessType" }));
            }

            if (entity.UserAccessType != null)
            {
                if (entity.UserAccessType.ID != System.Guid.Empty)
                {
                    // The lookup runs only for a non-empty ID. A failure puts that ID into the
                    // message.
                    if (!_repositoryLicenseUserAccessType.ExistsByID(entity.UserAccessType.ID))
                    {
                        yield return new BrokenRule(entity,
                            nameof(entity.UserAccessType),
                            new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                                new object[] { $@"userAccessType with NonExisting GuID: {entity.UserAccessType.ID.ToString()}" }));
                    }
                }
            }
        }

        public LicenseUserAccessUsageValidator(
            IModelRepository<LicenseUserAccessType> repositoryLicenseUserAccessType)
        {
            _repositoryLicenseUserAccessType = repositoryLicenseUserAccessType;
        }
    }
}
