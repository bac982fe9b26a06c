/*
 * Checks a LicenseAnalyzerTimeAccessUsage before persistence, then checks each of its sessions.
 * Its own checks bound HostName and ServerNodeConfigurationId, and verify that the optional User
 * and AnalyzerTimeAccessType references, when set, carry non-empty IDs found in their
 * repositories. Rules from the injected session validator are appended after its own, all streamed
 * through one lazily enumerated sequence, and the same persistence operation is passed down.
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
	internal class LicenseAnalyzerTimeAccessUsageValidator : PersistenceValidator<LicenseAnalyzerTimeAccessUsage>
	{
		/// <summary>
		/// Validates each entry of Sessions, and its rules are merged into this validator's output.
		/// </summary>
		private readonly IEntityValidator<LicenseAnalyzerTimeAccessUsageSession> _validatorSessions;
		private readonly IModelRepository<User> _repositoryUser;
		private readonly IModelRepository<LicenseAnalyzerTimeAccessType> _repositoryLicenseAnalyzerTimeAccessType;

		protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseAnalyzerTimeAccessUsage entity, ValidatorPersistenceOperation operation)
		{
			if (!string.IsNullOrEmpty(entity.HostName) && entity.HostName.Length > 255)
			{
				yield return new BrokenRule(entity, "HostName", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("hostName"));
			}
			if (!HostnameIsValid(entity.HostName, false))
			{
				yield return new BrokenRule(entity, "HostName", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("hostName"));
			}
			if (!string.IsNullOrEmpty(entity.ServerNodeConfigurationId) && entity.ServerNodeConfigurationId.Length > 40)
			{
				yield return new BrokenRule(entity, "ServerNodeConfigurationId", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("serverNodeConfigurationId"));
			}
			// User is optional here. An empty ID is reported without a lookup, and only a
			// non-empty ID reaches the user repository.
			if (entity.User != null && entity.User.ID == Guid.Empty)
			{
				yield return new BrokenRule(entity, "User", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("user with EMPTY GuID"));
			}
			if (entity.User != null && entity.User.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.User.ID))
			{
				yield return new BrokenRule(entity, "User", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("user with NonExisting GuID: " + entity.User.ID));
			}
			// Unlike the access type on LicenseAnalyzerAccessUsage, this reference is optional:
			// null passes, and only an empty or unknown ID yields a rule.
			if (entity.AnalyzerTimeAccessType != null && entity.AnalyzerTimeAccessType.ID == Guid.Empty)
			{
				yield return new BrokenRule(entity, "AnalyzerTimeAccessType", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("analyzerTimeAccessType with EMPTY GuID"));
			}
			if (entity.AnalyzerTimeAccessType != null && entity.AnalyzerTimeAccessType.ID != Guid.Empty && !_repositoryLicenseAnalyzerTimeAccessType.ExistsByID(entity.AnalyzerTimeAccessType.ID))
			{
				yield return new BrokenRule(entity, "AnalyzerTimeAccessType", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("analyzerTimeAccessType with NonExisting GuID: " + entity.AnalyzerTimeAccessType.ID));
			}
			// Sessions is enumerated without a null check, so the entity must supply a collection.
			// An empty collection adds no rules.
			foreach (var lateral in entity.Sessions)
			{
				IEnumerable<IBrokenRule> validations;
				// The session validator hands back its rules through an out parameter. They are
				// yielded one by one after this entity's own checks, in session order.
				this._validatorSessions.ValidatePersistence(lateral, operation, out validations);
				foreach (var validation in validations)
				{
					yield return validation;
				}
			}
		}

		/// <summary>
		/// Stores the session validator and both repositories for later use in ValidatePersistence.
		/// </summary>
		public LicenseAnalyzerTimeAccessUsageValidator(IEntityValidator<LicenseAnalyzerTimeAccessUsageSession> validatorSessions, IModelRepository<User> repositoryUser, IModelRepository<LicenseAnalyzerTimeAccessType> repositoryLicenseAnalyzerTimeAccessType)
		{
			_validatorSessions = validatorSessions;
			_repositoryUser = repositoryUser;
			_repositoryLicenseAnalyzerTimeAccessType = repositoryLicenseAnalyzerTimeAccessType;
		}
	}
}
