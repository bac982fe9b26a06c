/*
 * Checks the shared persistence settings of a service cluster. Seven folder and host strings are
 * each limited to 1023 characters, and the failover timeout must be at least 1. Each check is
 * independent and yields its own rule, named after the property, so one entity can report several
 * problems at once. They come out in the order the checks appear. A null or empty string is
 * skipped by every string check, so leaving a folder unset is never reported by this validator.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class ServiceClusterSettingsSharedPersistencePropertiesValidator : PersistenceValidator<ServiceClusterSettingsSharedPersistenceProperties>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(ServiceClusterSettingsSharedPersistenceProperties entity, ValidatorPersistenceOperation operation)
		{
			if (!string.IsNullOrEmpty(entity.RootFolder) && entity.RootFolder.Length < 0)
				yield return new BrokenRule(entity, "RootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "rootFolder" }));
			// The 1023 bound is inclusive. A RootFolder of exactly 1023 characters passes, and one
			// of 1024 characters yields a RootFolder rule.
			if (!string.IsNullOrEmpty(entity.RootFolder) && entity.RootFolder.Length > 1023)
				yield return new BrokenRule(entity, "RootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "rootFolder" }));
			if (!string.IsNullOrEmpty(entity.AppFolder) && entity.AppFolder.Length < 0)
				yield return new BrokenRule(entity, "AppFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "appFolder" }));
			// AppFolder follows the same 1023-character limit as the root folder. Its rule names
			// appFolder, so the two can be told apart.
			if (!string.IsNullOrEmpty(entity.AppFolder) && entity.AppFolder.Length > 1023)
				yield return new BrokenRule(entity, "AppFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "appFolder" }));
			if (!string.IsNullOrEmpty(entity.StaticContentRootFolder) && entity.StaticContentRootFolder.Length < 0)
				yield return new BrokenRule(entity, "StaticContentRootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "staticContentRootFolder" }));
			// The static content root is limited in the same way. An over-long value here does not
			// stop the remaining checks from running.
			if (!string.IsNullOrEmpty(entity.StaticContentRootFolder) && entity.StaticContentRootFolder.Length > 1023)
				yield return new BrokenRule(entity, "StaticContentRootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "staticContentRootFolder" }));
			if (!string.IsNullOrEmpty(entity.Connector32RootFolder) && entity.Connector32RootFolder.Length < 0)
				yield return new BrokenRule(entity, "Connector32RootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "connector32RootFolder" }));
			// The 32-bit and 64-bit connector roots are checked separately. If both are too long,
			// two rules result.
			if (!string.IsNullOrEmpty(entity.Connector32RootFolder) && entity.Connector32RootFolder.Length > 1023)
				yield return new BrokenRule(entity, "Connector32RootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "connector32RootFolder" }));
			if (!string.IsNullOrEmpty(entity.Connector64RootFolder) && entity.Connector64RootFolder.Length < 0)
				yield return new BrokenRule(entity, "Connector64RootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "connector64RootFolder" }));
			if (!string.IsNullOrEmpty(entity.Connector64RootFolder) && entity.Connector64RootFolder.Length > 1023)
				yield return new BrokenRule(entity, "Connector64RootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "connector64RootFolder" }));
			if (!string.IsNullOrEmpty(entity.ArchivedLogsRootFolder) && entity.ArchivedLogsRootFolder.Length < 0)
				yield return new BrokenRule(entity, "ArchivedLogsRootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "archivedLogsRootFolder" }));
			// The archived logs root has the same inclusive 1023-character cap.
			if (!string.IsNullOrEmpty(entity.ArchivedLogsRootFolder) && entity.ArchivedLogsRootFolder.Length > 1023)
				yield return new BrokenRule(entity, "ArchivedLogsRootFolder", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "archivedLogsRootFolder" }));
			if (!string.IsNullOrEmpty(entity.DatabaseHost) && entity.DatabaseHost.Length < 0)
				yield return new BrokenRule(entity, "DatabaseHost", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "databaseHost" }));
			// DatabaseHost is held to the same 1023-character cap as the folders. Nothing else
			// about the host is checked here.
			if (!string.IsNullOrEmpty(entity.DatabaseHost) && entity.DatabaseHost.Length > 1023)
				yield return new BrokenRule(entity, "DatabaseHost", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "databaseHost" }));
			// This is the only check here that applies even when strings are unset. A timeout of 0
			// or any negative value yields a FailoverTimeout rule, while 1 passes.
			if (entity.FailoverTimeout < 1)
				yield return new BrokenRule(entity, "FailoverTimeout", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "failoverTimeout" }));
		}
	}
}
