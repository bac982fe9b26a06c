/*
 * Requires both the OIDC attribute and the Sense attribute of a mapping item to be non-empty and
 * at most 255 characters long. It yields an invalid-value broken rule carrying the name of each
 * property that fails. The two properties are checked separately, so an item with both values null
 * yields two rules.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class VirtualProxyConfigOidcAttributeMapItemValidator : PersistenceValidator<VirtualProxyConfigOidcAttributeMapItem>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(VirtualProxyConfigOidcAttributeMapItem entity, ValidatorPersistenceOperation operation)
		{
			if (!string.IsNullOrEmpty(entity.OidcAttribute) && entity.OidcAttribute.Length < 0)
			{
				yield return new BrokenRule(entity, "OidcAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "oidcAttribute" }));
			}
			// A 255-character value passes and 256 fails. Null and empty values skip this length
			// check and are caught by the missing-value check below.
			if (!string.IsNullOrEmpty(entity.OidcAttribute) && entity.OidcAttribute.Length > 255)
			{
				yield return new BrokenRule(entity, "OidcAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "oidcAttribute" }));
			}
			// Treats null and empty alike, so an empty string is rejected in the same way as an
			// unset attribute.
			if (string.IsNullOrEmpty(entity.OidcAttribute))
			{
				yield return new BrokenRule(entity, "OidcAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "oidcAttribute" }));
			}
			if (!string.IsNullOrEmpty(entity.SenseAttribute) && entity.SenseAttribute.Length < 0)
			{
				yield return new BrokenRule(entity, "SenseAttribute", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "senseAttribute" }));
			}
			// The Sense attribute follows the same 255-character limit and missing-value rule as
			// the OIDC attribute.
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
