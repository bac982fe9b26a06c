/*
 * Validates a SystemNotification before persistence. Title must be 1 to 255 characters, Message
 * must be non-empty, and Url must pass URLIsValid and, when set, match a scheme pattern. Each
 * custom property value then goes to the injected per-value validator, followed by the
 * whole-entity custom-properties check. All rules are yielded lazily in that order as the caller
 * enumerates.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Garvovex.Sense.Common;
using Repository.Localization;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
  internal class SystemNotificationValidator : PersistenceValidator<SystemNotification>
  {
    /// <summary>
    /// Validates each CustomPropertyValue on its own.
    /// </summary>
    private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
    /// <summary>
    /// Validates the notification's custom properties through the entity as a whole.
    /// </summary>
    private readonly ICustomPropertiesValidator _customPropertiesValidator;

    protected override IEnumerable<IBrokenRule> ValidatePersistence(SystemNotification entity, ValidatorPersistenceOperation operation)
    {
      if (!string.IsNullOrEmpty(entity.Title) && entity.Title.Length < 1)
        yield return new BrokenRule(entity, "Title", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "title"));

      // Example: a 256-character title fails here and a 255-character one passes. A null or empty
      // title skips this check and is caught by the next one.
      if (!string.IsNullOrEmpty(entity.Title) && entity.Title.Length > 255)
        yield return new BrokenRule(entity, "Title", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "title"));

      if (string.IsNullOrEmpty(entity.Title))
        yield return new BrokenRule(entity, "Title", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "title"));

      if (string.IsNullOrEmpty(entity.Message))
        yield return new BrokenRule(entity, "Message", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "message"));

      if (!URLIsValid(entity.Url, true))
        yield return new BrokenRule(entity, "Url", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "url"));

      if (!string.IsNullOrEmpty(entity.Url) && !Regex.IsMatch(entity.Url, "^(https?|qliksense\\w*?):\\/\\/.+$", RegexOptions.IgnoreCase))
        yield return new BrokenRule(entity, "Url", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "url"));

      // CustomProperties must be non-null, because foreach over null throws.
      foreach (CustomPropertyValue item in entity.CustomProperties)
      {
        IEnumerable<IBrokenRule> brokenRules;
        // Rules come back through the out parameter and are re-yielded one by one, so they merge
        // into this sequence before the next value is checked.
        _validatorCustomProperties.ValidatePersistence(item, operation, out brokenRules);

        foreach (IBrokenRule brokenRule in brokenRules)
          yield return brokenRule;
      }

      foreach (IBrokenRule brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
        yield return brokenRule;
    }

    public SystemNotificationValidator(IEntityValidator<CustomPropertyValue> validatorCustomProperties, ICustomPropertiesValidator customPropertiesValidator)
    {
      _validatorCustomProperties = validatorCustomProperties;
      _customPropertiesValidator = customPropertiesValidator;
    }
  }
}
