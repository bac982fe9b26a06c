/*
 * Checks a single SharedContentMetaData entry. Key is required and limited to 100 characters, and
 * Value is optional but limited to 2048 characters.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class SharedContentMetaDataValidator : PersistenceValidator<SharedContentMetaData>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(SharedContentMetaData entity,
            ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.Key) && entity.Key.Length < 1)
                yield return new BrokenRule(entity, "Key",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "key"));
            // The limit is inclusive: a 100-character key passes, and a 101-character key yields
            // one Key rule.
            if (!string.IsNullOrEmpty(entity.Key) && entity.Key.Length > 100)
                yield return new BrokenRule(entity, "Key",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "key"));
            // A null or empty key is caught here, separately from the length check, so each bad
            // key yields exactly one Key rule.
            if (string.IsNullOrEmpty(entity.Key))
                yield return new BrokenRule(entity, "Key",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "key"));
            // A null or empty Value is allowed; only values longer than 2048 characters are
            // rejected.
            if (!string.IsNullOrEmpty(entity.Value) && entity.Value.Length > 2048)
                yield return new BrokenRule(entity, "Value",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "value"));
        }
    }
}
