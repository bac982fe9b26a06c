/*
 * Rejects cleaning-agent settings whose cleaning interval or either cleaning threshold is below 1.
 * It yields one broken rule for each such property, using the shared invalid-value message with
 * the property's camel-case name as its argument.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class RepositoryServiceSettingsCleaningAgentValidator : PersistenceValidator<RepositoryServiceSettingsCleaningAgent>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(RepositoryServiceSettingsCleaningAgent entity, ValidatorPersistenceOperation operation)
		{
			// The checks are independent, so an entity with all three values at 0 yields three
			// rules. A value of 1 is the smallest accepted, and no upper bound is checked.
			if (entity.CleaningInterval < 1)
			{
				yield return new BrokenRule(entity, "CleaningInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "cleaningInterval" }));
			}
			if (entity.DatabaseCleaningThreshold < 1)
			{
				yield return new BrokenRule(entity, "DatabaseCleaningThreshold", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "databaseCleaningThreshold" }));
			}
			if (entity.InMemoryCleaningThreshold < 1)
			{
				yield return new BrokenRule(entity, "InMemoryCleaningThreshold", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "inMemoryCleaningThreshold" }));
			}
		}
	}
}
