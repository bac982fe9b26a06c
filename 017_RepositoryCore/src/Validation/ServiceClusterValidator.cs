/*
 * Validates a service cluster by requiring a name of at most 128 characters and a settings object.
 * The settings are passed to the injected settings validator, and its broken rules are added to
 * this cluster's own.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class ServiceClusterValidator : PersistenceValidator<ServiceCluster>
	{
		private readonly IEntityValidator<ServiceClusterSettings> _validatorSettings;

		protected override IEnumerable<IBrokenRule> ValidatePersistence(ServiceCluster entity, ValidatorPersistenceOperation operation)
		{
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
				yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
			// An over-long name and a missing name both target Name, but only one can apply: a
			// 129-character name gives the first, and an empty one gives the second.
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 128)
				yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
			if (string.IsNullOrEmpty(entity.Name))
				yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
			// A missing Settings object yields one rule, and the injected validator is not called
			// for it. When Settings is present, the nested rules follow the Name rules, passed
			// through unchanged and checked with the same operation.
			if (entity.Settings == null)
				yield return new BrokenRule(entity, "Settings", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "settings" }));
			if (entity.Settings != null)
			{
				IEnumerable<IBrokenRule> brokenRules;
				_validatorSettings.ValidatePersistence(entity.Settings, operation, out brokenRules);
				foreach (var brokenRule in brokenRules)
					yield return brokenRule;
			}
		}

		public ServiceClusterValidator(IEntityValidator<ServiceClusterSettings> validatorSettings)
		{
			_validatorSettings = validatorSettings;
		}
	}
}
