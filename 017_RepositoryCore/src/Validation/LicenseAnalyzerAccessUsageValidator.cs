/*
 * Checks a LicenseAnalyzerAccessUsage before persistence and yields one BrokenRule per failed
 * check. SessionID is required, HostName and ServerNodeConfigurationId are length-bounded, and the
 * usage must point to an access type whose non-empty ID exists in the injected access-type
 * repository.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class LicenseAnalyzerAccessUsageValidator : PersistenceValidator<LicenseAnalyzerAccessUsage>
	{
		private readonly IModelRepository<LicenseAnalyzerAccessType> _repositoryLicenseAnalyzerAccessType;

		protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseAnalyzerAccessUsage entity, ValidatorPersistenceOperation operation)
		{
			// Unlike the other strings here, SessionID must be present, so a null or empty value
			// yields a rule.
			if (string.IsNullOrEmpty(entity.SessionID))
			{
				yield return new BrokenRule(entity, "SessionID", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("sessionID"));

			}
			if (!string.IsNullOrEmpty(entity.HostName) && entity.HostName.Length > 255)
			{
				yield return new BrokenRule(entity, "HostName", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("hostName"));
			}
			// HostnameIsValid comes from the base validator, and its result is reported
			// independently of the length check above.
			if (!HostnameIsValid(entity.HostName, false))
			{
				yield return new BrokenRule(entity, "HostName", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("hostName"));
			}
			// ServerNodeConfigurationId is capped at 40 characters, and a null or empty value
			// passes.
			if (!string.IsNullOrEmpty(entity.ServerNodeConfigurationId) && entity.ServerNodeConfigurationId.Length > 40)
			{
				yield return new BrokenRule(entity, "ServerNodeConfigurationId", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("serverNodeConfigurationId"));
			}
			// The access type is required here. A missing reference and an empty ID yield the same
			// rule, with no ID in the message.
			if (entity.AnalyzerAccessType == null || entity.AnalyzerAccessType.ID == Guid.Empty)
			{
				yield return new BrokenRule(entity, "AnalyzerAccessType", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("analyzerAccessType"));
			}
			// This check is reached only with a non-empty ID, so the repository is queried only
			// for references that could exist, and the failing ID goes into the message.
			if (entity.AnalyzerAccessType != null && entity.AnalyzerAccessType.ID != Guid.Empty && !_repositoryLicenseAnalyzerAccessType.ExistsByID(entity.AnalyzerAccessType.ID))
			{
				yield return new BrokenRule(entity, "AnalyzerAccessType", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("analyzerAccessType with NonExisting GuID: " + entity.AnalyzerAccessType.ID));
			}
		}

		public LicenseAnalyzerAccessUsageValidator(IModelRepository<LicenseAnalyzerAccessType> repositoryLicenseAnalyzerAccessType)
		{
			_repositoryLicenseAnalyzerAccessType = repositoryLicenseAnalyzerAccessType;
		}
	}
}
