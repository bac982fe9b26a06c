/*
 * Rejects a SystemInfo whose SeedDataVersion is negative or whose ProductVersion is null or empty,
 * yielding one invalid-value rule per failing field.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Localization;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
  internal class SystemInfoValidator : PersistenceValidator<SystemInfo>
  {
    protected override IEnumerable<IBrokenRule> ValidatePersistence(SystemInfo entity, ValidatorPersistenceOperation operation)
    {
      // Zero is accepted; only values below zero fail.
      if (entity.SeedDataVersion < 0)
        yield return new BrokenRule(entity, "SeedDataVersion", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "seedDataVersion"));

      // string.IsNullOrEmpty makes both null and "" fail.
      if (string.IsNullOrEmpty(entity.ProductVersion))
        yield return new BrokenRule(entity, "ProductVersion", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "productVersion"));
    }
  }
}
