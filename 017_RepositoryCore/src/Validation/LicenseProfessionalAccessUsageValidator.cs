/*
 * Checks a LicenseProfessionalAccessUsage before persistence. It covers required and
 * length-limited string fields and the host-name check, and it requires a ProfessionalAccessType
 * that an injected repository confirms exists. Each failure yields a separate BrokenRule from the
 * shared invalid-value template. As an iterator, the work, including the repository query, runs
 * only during enumeration.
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
    internal class LicenseProfessionalAccessUsageValidator : PersistenceValidator<LicenseProfessionalAccessUsage>
    {
        /// <summary>
        /// Queried only to confirm, by ID, that the referenced professional access type exists.
        /// </summary>
        private readonly IModelRepository<LicenseProfessionalAccessType> _repositoryLicenseProfessionalAccessType;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseProfessionalAccessUsage entity, ValidatorPersistenceOperation operation)
        {
            // SessionID is required: a null or empty value yields a rule.
            if (string.IsNullOrEmpty(entity.SessionID))
            {
                yield return new BrokenRule(entity, "SessionID", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "sessionID" }));
            }

            // A non-empty HostName may have up to 255 characters; null or empty passes this
            // particular check.
            if (!string.IsNullOrEmpty(entity.HostName) && entity.HostName.Length > 255)
            {
                yield return new BrokenRule(entity, "HostName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "hostName" }));
            }

            // This runs regardless of the length check, so a single HostName can yield two
            // HostName rules.
            if (!HostnameIsValid(entity.HostName, false))
            {
                yield return new BrokenRule(entity, "HostName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "hostName" }));
            }

            // ServerNodeConfigurationId is optional, with at most 40 characters when present.
            if (!string.IsNullOrEmpty(entity.ServerNodeConfigurationId) && entity.ServerNodeConfigurationId.Length > 40)
            {
                yield return new BrokenRule(entity, "ServerNodeConfigurationId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "serverNodeConfigurationId" }));
            }

            // Unlike an optional reference, ProfessionalAccessType is required here: a null
            // reference and an empty ID both yield the same plain rule.
            if (entity.ProfessionalAccessType == null || entity.ProfessionalAccessType.ID == Guid.Empty)
            {
                yield return new BrokenRule(entity, "ProfessionalAccessType", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "professionalAccessType" }));
            }
            // Only a non-null reference with a non-empty ID reaches the lookup, so this branch and
            // the one above never both fire.
            if (entity.ProfessionalAccessType != null && entity.ProfessionalAccessType.ID != Guid.Empty)
            {
                if (!this._repositoryLicenseProfessionalAccessType.ExistsByID(entity.ProfessionalAccessType.ID))
                {
                    yield return new BrokenRule(entity, "ProfessionalAccessType", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { $"professionalAccessType with NonExisting GuID: {entity.ProfessionalAccessType.ID.ToString()}" }));
                }
            }
        }

        /// <summary>
        /// The repository is stored as given, with no null check.
        /// </summary>
        public LicenseProfessionalAccessUsageValidator(IModelRepository<LicenseProfessionalAccessType> repositoryLicenseProfessionalAccessType)
        {
            this._repositoryLicenseProfessionalAccessType = repositoryLicenseProfessionalAccessType;
        }
    }
}
