/*
 * Limits the lengths of the database user name and password in service cluster settings. A null or
 * empty value is never reported here.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class ServiceClusterSettingsDbCredentialsValidator : PersistenceValidator<ServiceClusterSettingsDbCredentials>
	{
		/// <summary>
		/// Each field is checked on its own, so one entity can yield both a UserName rule and a
		/// Password rule, in that order.
		/// </summary>
		protected override IEnumerable<IBrokenRule> ValidatePersistence(ServiceClusterSettingsDbCredentials entity, ValidatorPersistenceOperation operation)
		{
			if (!string.IsNullOrEmpty(entity.UserName) && entity.UserName.Length < 1)
				yield return new BrokenRule(entity, "UserName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "userName" }));
			// The upper bound is inclusive. A 128-character user name passes and a 129-character
			// one yields a rule.
			if (!string.IsNullOrEmpty(entity.UserName) && entity.UserName.Length > 128)
				yield return new BrokenRule(entity, "UserName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "userName" }));
			if (!string.IsNullOrEmpty(entity.Password) && entity.Password.Length < 1)
				yield return new BrokenRule(entity, "Password", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "password" }));
			// Passwords may be twice as long as user names. For example, a 256-character password
			// passes and a 257-character one fails.
			if (!string.IsNullOrEmpty(entity.Password) && entity.Password.Length > 256)
				yield return new BrokenRule(entity, "Password", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "password" }));
		}
	}
}
