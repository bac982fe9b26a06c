/*
 * Validates the whole settings aggregate. It first reports each of its four parts that is null,
 * then runs the injected validator for each part that is present and passes through every rule
 * that validator reports. Rules therefore come out with all missing-part rules first, then the
 * certificate, synchronization, cleaning-agent and log-verbosity rules. Because the method is an
 * iterator, none of the checks or nested validators run until the caller enumerates the result.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class RepositoryServiceSettingsValidator : PersistenceValidator<RepositoryServiceSettings>
	{
		/// <summary>
		/// The four part validators come in through the constructor and are called only for
		/// non-null parts, so a null part gets one rule and no nested validation.
		/// </summary>
		private readonly IEntityValidator<RepositoryServiceSettingsExternalCert> _validatorExternalCertificate;

		private readonly IEntityValidator<RepositoryServiceSettingsSynchronization> _validatorSynchronization;

		private readonly IEntityValidator<RepositoryServiceSettingsCleaningAgent> _validatorCleaningAgent;

		private readonly IEntityValidator<RepositoryServiceSettingsLogVerbosity> _validatorLogVerbosity;

		protected override IEnumerable<IBrokenRule> ValidatePersistence(RepositoryServiceSettings entity, ValidatorPersistenceOperation operation)
		{
			// A settings object with all four parts null yields exactly four rules and nothing
			// else.
			if (entity.ExternalCertificate == null)
			{
				yield return new BrokenRule(entity, "ExternalCertificate", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "externalCertificate" }));
			}
			if (entity.Synchronization == null)
			{
				yield return new BrokenRule(entity, "Synchronization", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "synchronization" }));
			}
			if (entity.CleaningAgent == null)
			{
				yield return new BrokenRule(entity, "CleaningAgent", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "cleaningAgent" }));
			}
			if (entity.LogVerbosity == null)
			{
				yield return new BrokenRule(entity, "LogVerbosity", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "logVerbosity" }));
			}
			if (entity.ExternalCertificate != null)
			{
				// The parent's operation is passed down unchanged. The nested rules come back
				// through the out parameter rather than the return value and are then yielded one
				// by one.
				_validatorExternalCertificate.ValidatePersistence(entity.ExternalCertificate, operation, out var brokenRules);
				foreach (IBrokenRule brokenRule in brokenRules)
				{
					yield return brokenRule;
				}
			}
			if (entity.Synchronization != null)
			{
				_validatorSynchronization.ValidatePersistence(entity.Synchronization, operation, out var synchronizationRules);
				foreach (IBrokenRule brokenRule in synchronizationRules)
				{
					yield return brokenRule;
				}
			}
			if (entity.CleaningAgent != null)
			{
				_validatorCleaningAgent.ValidatePersistence(entity.CleaningAgent, operation, out var cleaningAgentRules);
				foreach (IBrokenRule brokenRule in cleaningAgentRules)
				{
					yield return brokenRule;
				}
			}
			// Ends the sequence here when LogVerbosity is null, because its missing-part rule was
			// already yielded above.
			if (entity.LogVerbosity == null)
			{
				yield break;
			}
			_validatorLogVerbosity.ValidatePersistence(entity.LogVerbosity, operation, out var logVerbosityRules);
			foreach (IBrokenRule brokenRule in logVerbosityRules)
			{
				yield return brokenRule;
			}
		}

		public RepositoryServiceSettingsValidator(IEntityValidator<RepositoryServiceSettingsExternalCert> validatorExternalCertificate, IEntityValidator<RepositoryServiceSettingsSynchronization> validatorSynchronization, IEntityValidator<RepositoryServiceSettingsCleaningAgent> validatorCleaningAgent, IEntityValidator<RepositoryServiceSettingsLogVerbosity> validatorLogVerbosity)
		{
			_validatorExternalCertificate = validatorExternalCertificate;
			_validatorSynchronization = validatorSynchronization;
			_validatorCleaningAgent = validatorCleaningAgent;
			_validatorLogVerbosity = validatorLogVerbosity;
		}
	}
}
