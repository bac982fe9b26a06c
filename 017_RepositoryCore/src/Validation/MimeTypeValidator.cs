/*
 * Checks a MimeType before persistence; the only rule is that Mime must be present, and there is
 * no length or format check.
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
    internal class MimeTypeValidator : PersistenceValidator<MimeType>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(MimeType entity, ValidatorPersistenceOperation operation)
        {
            // Null and empty are both rejected with a single rule naming Mime.
            if (string.IsNullOrEmpty(entity.Mime))
            {
                yield return new BrokenRule(entity,
                    nameof(entity.Mime),
                    new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value,
                        new object[] { "mime" }));
            }
        }
    }
}
