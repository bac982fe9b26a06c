/*
 * Requires a Tag name of 1 to 255 characters and yields an invalid-value rule for Name when the
 * name is missing or too long.
 */
using System.Collections.Generic;
using Repository.Localization;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
  internal class TagValidator : PersistenceValidator<Tag>
  {
    protected override IEnumerable<IBrokenRule> ValidatePersistence(Tag entity, ValidatorPersistenceOperation operation)
    {
      // Example: a 256-character name fails here. A null or "" name skips this check and fails the
      // next one, so at most one Name rule is reported.
      if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
        yield return new BrokenRule(entity, "Name", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "name"));

      if (string.IsNullOrEmpty(entity.Name))
        yield return new BrokenRule(entity, "Name", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "name"));
    }
  }
}
