/*
 * Validates a SystemRule before persistence by checking closed value sets and length limits,
 * yielding one invalid-value rule per failed check in the order written. Category and Type must
 * each equal one of a fixed set of strings. Name is required with at most 255 characters, and
 * ResourceFilter is required with at most 1024. Rule is optional up to 2048 characters, and
 * Comment is optional up to 255.
 */
using System.Collections.Generic;
using Repository.Localization;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
  internal class SystemRuleValidator : PersistenceValidator<SystemRule>
  {
    protected override IEnumerable<IBrokenRule> ValidatePersistence(SystemRule entity, ValidatorPersistenceOperation operation)
    {
      // The string comparison is exact and case-sensitive, so "security" or a null Category fails.
      // Only Security, Sync, License and Generic pass.
      if (entity.Category != "Security" && entity.Category != "Sync" && entity.Category != "License" && entity.Category != "Generic")
        yield return new BrokenRule(entity, "Category", new Garvovex.Sense.Common.LocalizedResource( () => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "category"));

      // Type gets the same closed-set check: ReadOnly, Default or Custom, matched exactly.
      if (entity.Type != "ReadOnly" && entity.Type != "Default" && entity.Type != "Custom")
        yield return new BrokenRule(entity, "Type", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "type"));

      if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
        yield return new BrokenRule(entity, "Name", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "name"));

      // A name over 255 characters fails here. Null or empty is reported by the following check,
      // so a name breaks at most one Name rule.
      if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 255)
        yield return new BrokenRule(entity, "Name", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "name"));

      if (string.IsNullOrEmpty(entity.Name))
        yield return new BrokenRule(entity, "Name", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "name"));

      // Rule has no required check: null or empty passes, and only text longer than 2048
      // characters fails.
      if (!string.IsNullOrEmpty(entity.Rule) && entity.Rule.Length > 2048)
        yield return new BrokenRule(entity, "Rule", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "rule"));

      if (!string.IsNullOrEmpty(entity.ResourceFilter) && entity.ResourceFilter.Length < 1)
        yield return new BrokenRule(entity, "ResourceFilter", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "resourceFilter"));

      // Example: a 1025-character filter fails here, while a 1024-character one passes both this
      // check and the empty check below.
      if (!string.IsNullOrEmpty(entity.ResourceFilter) && entity.ResourceFilter.Length > 1024)
        yield return new BrokenRule(entity, "ResourceFilter", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "resourceFilter"));

      if (string.IsNullOrEmpty(entity.ResourceFilter))
        yield return new BrokenRule(entity, "ResourceFilter", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "resourceFilter"));

      // Comment is optional; only its length is limited.
      if (!string.IsNullOrEmpty(entity.Comment) && entity.Comment.Length > 255)
        yield return new BrokenRule(entity, "Comment", new Garvovex.Sense.Common.LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value, "comment"));
    }
  }
}
