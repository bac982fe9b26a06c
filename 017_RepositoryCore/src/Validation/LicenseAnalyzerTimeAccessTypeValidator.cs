/*
 * Checks a LicenseAnalyzerTimeAccessType before persistence: Name is required and at most 255
 * characters, and the minute and unit counts must fall within fixed bounds. Every check runs on
 * its own, so one entity can produce several rules, including more than one for the same field.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class LicenseAnalyzerTimeAccessTypeValidator : PersistenceValidator<LicenseAnalyzerTimeAccessType>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseAnalyzerTimeAccessType entity, ValidatorPersistenceOperation operation)
		{
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
			{
				yield return new BrokenRule(entity, "Name", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("name"));
			}
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
			{
				yield return new BrokenRule(entity, "Name", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("name"));
			}
			// A null or empty Name is rejected here, so Name is mandatory even though the length
			// checks above skip such values.
			if (string.IsNullOrEmpty(entity.Name))
			{
				yield return new BrokenRule(entity, "Name", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("name"));
			}
			// UsedMinutes and AssignedMinutes must not be negative, and zero is accepted.
			if (entity.UsedMinutes < 0)
			{
				yield return new BrokenRule(entity, "UsedMinutes", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("usedMinutes"));
			}
			if (entity.UsedMinutes > int.MaxValue)
			{
				yield return new BrokenRule(entity, "UsedMinutes", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("usedMinutes"));
			}
			if (entity.AssignedMinutes < 0)
			{
				yield return new BrokenRule(entity, "AssignedMinutes", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("assignedMinutes"));
			}
			if (entity.AssignedMinutes > int.MaxValue)
			{
				yield return new BrokenRule(entity, "AssignedMinutes", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("assignedMinutes"));
			}
			if (entity.AssignedUnits < 0)
			{
				yield return new BrokenRule(entity, "AssignedUnits", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("assignedUnits"));
			}
			// AssignedUnits ranges from 0 to 10000000 inclusive. For example, 10000001 yields a
			// rule, and so does -1 from the check above.
			if (entity.AssignedUnits > 10000000)
			{
				yield return new BrokenRule(entity, "AssignedUnits", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("assignedUnits"));
			}
		}

	}
}
