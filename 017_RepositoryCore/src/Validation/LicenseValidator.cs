/*
 * Checks a License before persistence by bounding the length of its text fields and the range of
 * NumberOfCores, yielding one BrokenRule per failed check. None of the string fields is required,
 * because a null or empty value skips its check. No repository is used, so the result depends only
 * on the entity itself.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class LicenseValidator : PersistenceValidator<License>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(License entity, ValidatorPersistenceOperation operation)
		{
			// Lef may hold up to 1023 characters, while Serial, Check, Name and Organization are
			// each capped at 100.
			if (!string.IsNullOrEmpty(entity.Lef) && entity.Lef.Length > 1023)
			{
				yield return new BrokenRule(entity, "Lef", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("lef"));
			}
			if (!string.IsNullOrEmpty(entity.Serial) && entity.Serial.Length > 100)
			{
				yield return new BrokenRule(entity, "Serial", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("serial"));
			}
			if (!string.IsNullOrEmpty(entity.Check) && entity.Check.Length > 100)
			{
				yield return new BrokenRule(entity, "Check", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("check"));
			}
			// Key allows up to 4096 characters and KeyDetails up to 65500, the largest bounds in
			// this validator.
			if (!string.IsNullOrEmpty(entity.Key) && entity.Key.Length > 4096)
			{
				yield return new BrokenRule(entity, "Key", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("key"));
			}
			if (!string.IsNullOrEmpty(entity.KeyDetails) && entity.KeyDetails.Length > 65500)
			{
				yield return new BrokenRule(entity, "KeyDetails", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("keyDetails"));
			}
			if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 100)
			{
				yield return new BrokenRule(entity, "Name", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("name"));
			}
			if (!string.IsNullOrEmpty(entity.Organization) && entity.Organization.Length > 100)
			{
				yield return new BrokenRule(entity, "Organization", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("organization"));
			}
			// NumberOfCores may be -1, which passes along with zero and positive values. A value
			// of -2 or lower yields a rule.
			if (entity.NumberOfCores < -1)
			{
				yield return new BrokenRule(entity, "NumberOfCores", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("numberOfCores"));
			}
			if (entity.NumberOfCores > int.MaxValue)
			{
				yield return new BrokenRule(entity, "NumberOfCores", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("numberOfCores"));
			}
		}

	}
}
