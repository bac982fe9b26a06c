/*
 * Validates a LicenseAnalyzerAccessGroup before persistence by yielding one BrokenRule for each
 * failed check on Name. The persistence operation is passed in but not consulted.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class LicenseAnalyzerAccessGroupValidator : PersistenceValidator<LicenseAnalyzerAccessGroup>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseAnalyzerAccessGroup entity, ValidatorPersistenceOperation operation)
		{
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
			{
				yield return new BrokenRule(entity, "Name", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("name"));
			}
			// Name is optional here because a null or empty value skips the check. For example, a
			// 256-character name yields a Name rule, while 255 characters passes.
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
			{
				yield return new BrokenRule(entity, "Name", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("name"));
			}
		}

	}
}
