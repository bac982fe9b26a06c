/*
 * Checks a composite event time constraint before it is persisted, yielding one broken rule per
 * failing check. Days, hours, minutes and seconds are tested independently, so each negative part
 * adds its own rule rather than stopping at the first.
 */
using System.Collections.Generic;

using Garvovex.Sense.Common;

using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

using Repository.Localization;


namespace Repository.Core.Validation
{
    internal class CompositeEventTimeConstraintValidator : PersistenceValidator<CompositeEventTimeConstraint>
    {
        /// <summary>
        /// Rules are produced lazily by the iterator, so nothing is checked until the caller
        /// enumerates the result. Every rule uses the same invalid-value template and differs only
        /// in the property name and the lower-case label passed as its argument.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(CompositeEventTimeConstraint entity, ValidatorPersistenceOperation operation)
        {
            // Zero is allowed for every part. For example, Days = -1 with Hours = -2 yields two
            // rules, one naming Days and one naming Hours.
            if (entity.Days < 0)
            {
                yield return new BrokenRule(entity, nameof(entity.Days), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "days"));
            }

            if (entity.Days > int.MaxValue)
            {
                yield return new BrokenRule(entity, nameof(entity.Days), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "days"));
            }

            if (entity.Hours < 0)
            {
                yield return new BrokenRule(entity, nameof(entity.Hours), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "hours"));
            }

            if (entity.Hours > int.MaxValue)
            {
                yield return new BrokenRule(entity, nameof(entity.Hours), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "hours"));
            }

            if (entity.Minutes < 0)
            {
                yield return new BrokenRule(entity, nameof(entity.Minutes), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "minutes"));
            }

            if (entity.Minutes > int.MaxValue)
            {
                yield return new BrokenRule(entity, nameof(entity.Minutes), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "minutes"));
            }

            // Seconds is checked last, so a caller that stops enumerating early may never reach
            // this check.
            if (entity.Seconds < 0)
            {
                yield return new BrokenRule(entity, nameof(entity.Seconds), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "seconds"));
            }

            if (entity.Seconds > int.MaxValue)
            {
                yield return new BrokenRule(entity, nameof(entity.Seconds), new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "seconds"));
            }
        }
    }
}
