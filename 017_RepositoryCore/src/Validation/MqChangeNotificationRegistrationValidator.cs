/*
 * Checks an MqChangeNotificationRegistration before persistence and yields a rule for each failed
 * field check. ServiceName, Topic and EntityTypeName are each required and limited to 255
 * characters. FilterChangedPropertyName has the same limit but may be left out. No repository is
 * used, so every check works only on the entity's own fields.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

#pragma warning disable 1591

namespace Repository.Core.Validation
{
    internal class MqChangeNotificationRegistrationValidator : PersistenceValidator<MqChangeNotificationRegistration>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(MqChangeNotificationRegistration entity, ValidatorPersistenceOperation operation)
        {
            // The length check and the presence check for ServiceName are separate blocks. A
            // present but too long value fails here; a null or empty value fails the block after.
            if (!string.IsNullOrEmpty(entity.ServiceName))
            {
                if (entity.ServiceName.Length < 1)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.ServiceName),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "serviceName" }));
                }

                // Example: a 300-character ServiceName yields one rule here and none from the
                // presence check, since that only fires on null or empty.
                if (entity.ServiceName.Length > 255)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.ServiceName),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "serviceName" }));
                }
            }

            // Null or empty ServiceName is rejected because the field is required.
            if (string.IsNullOrEmpty(entity.ServiceName))
            {
                yield return new BrokenRule(entity,
                    nameof(entity.ServiceName),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "serviceName" }));
            }

            // Topic follows the same pattern as ServiceName: at most 255 characters when present,
            // checked first.
            if (!string.IsNullOrEmpty(entity.Topic))
            {
                if (entity.Topic.Length < 1)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.Topic),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "topic" }));
                }

                if (entity.Topic.Length > 255)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.Topic),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "topic" }));
                }
            }

            // Topic is also required, so null or empty yields a rule here.
            if (string.IsNullOrEmpty(entity.Topic))
            {
                yield return new BrokenRule(entity,
                    nameof(entity.Topic),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "topic" }));
            }

            // EntityTypeName has the same 255-character limit as the fields above.
            if (!string.IsNullOrEmpty(entity.EntityTypeName))
            {
                if (entity.EntityTypeName.Length < 1)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.EntityTypeName),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "entityTypeName" }));
                }

                if (entity.EntityTypeName.Length > 255)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.EntityTypeName),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "entityTypeName" }));
                }
            }

            // EntityTypeName is required as well; null or empty yields its rule here.
            if (string.IsNullOrEmpty(entity.EntityTypeName))
            {
                yield return new BrokenRule(entity,
                    nameof(entity.EntityTypeName),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "entityTypeName" }));
            }

            // Unlike the three fields above, FilterChangedPropertyName has no presence check. Null
            // or empty passes, and only a value over 255 characters is rejected.
            if (!string.IsNullOrEmpty(entity.FilterChangedPropertyName))
            {
                if (entity.FilterChangedPropertyName.Length < 1)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.FilterChangedPropertyName),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "filterChangedPropertyName" }));
                }

                if (entity.FilterChangedPropertyName.Length > 255)
                {
                    yield return new BrokenRule(entity,
                        nameof(entity.FilterChangedPropertyName),
                        new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                            new object[] { "filterChangedPropertyName" }));
                }
            }
        }
    }
}
