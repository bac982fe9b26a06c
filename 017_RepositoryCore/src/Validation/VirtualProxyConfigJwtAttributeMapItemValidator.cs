/*
 * Requires both the JWT attribute and the Sense attribute of a mapping item to be non-empty and no
 * longer than 255 characters. It yields an invalid-value broken rule named after each property
 * that fails. The checks on one property are independent of the other, so an item with both values
 * empty yields two rules.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class VirtualProxyConfigJwtAttributeMapItemValidator : PersistenceValidator<VirtualProxyConfigJwtAttributeMapItem>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(VirtualProxyConfigJwtAttributeMapItem entity, ValidatorPersistenceOperation operation)
		{
			if (!string.IsNullOrEmpty(entity.JwtAttribute) && entity.JwtAttribute.Length < 0)
			{
				yield return new BrokenRule(entity, "JwtAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "jwtAttribute" }));
			}
			// A 255-character value passes and 256 fails. The non-empty guard leaves null and
			// empty values to the separate check below.
			if (!string.IsNullOrEmpty(entity.JwtAttribute) && entity.JwtAttribute.Length > 255)
			{
				yield return new BrokenRule(entity, "JwtAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "jwtAttribute" }));
			}
			// Null and empty both count as missing here, so an attribute of "" gets the same rule
			// as one that was never set.
			if (string.IsNullOrEmpty(entity.JwtAttribute))
			{
				yield return new BrokenRule(entity, "JwtAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "jwtAttribute" }));
			}
			if (!string.IsNullOrEmpty(entity.SenseAttribute) && entity.SenseAttribute.Length < 0)
			{
				yield return new BrokenRule(entity, "SenseAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "senseAttribute" }));
			}
			// The Sense attribute has the same 255-character limit and the same missing-value rule
			// as the JWT attribute.
			if (!string.IsNullOrEmpty(entity.SenseAttribute) && entity.SenseAttribute.Length > 255)
			{
				yield return new BrokenRule(entity, "SenseAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "senseAttribute" }));
			}
			if (string.IsNullOrEmpty(entity.SenseAttribute))
			{
				yield return new BrokenRule(entity, "SenseAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "senseAttribute" }));
			}
		}
	}
}
