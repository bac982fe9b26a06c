/*
 * Limits the external certificate's name and thumbprint to at most 500 characters each, yielding
 * an invalid-value broken rule for each one that is longer.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class RepositoryServiceSettingsExternalCertValidator : PersistenceValidator<RepositoryServiceSettingsExternalCert>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(RepositoryServiceSettingsExternalCert entity, ValidatorPersistenceOperation operation)
		{
			// A null or empty value passes, so neither field is required here. A 501-character
			// name fails, while 500 passes.
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 500)
			{
				yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "name" }));
			}
			if (!string.IsNullOrEmpty(entity.ThumbPrint) && entity.ThumbPrint.Length > 500)
			{
				yield return new BrokenRule(entity, "ThumbPrint", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "thumbPrint" }));
			}
		}
	}
}
