/*
 * Checks a BinaryDownloadProperty before persistence and reports each empty field as a broken rule
 * instead of throwing.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class BinaryDownloadPropertyValidator : PersistenceValidator<BinaryDownloadProperty>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(BinaryDownloadProperty entity,
            ValidatorPersistenceOperation operation)
        {
            // Null and empty are both rejected. The Name and Value checks are independent, so a
            // property missing both yields two rules, with Name first.
            if (string.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, "Name",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "name"));
            if (string.IsNullOrEmpty(entity.Value))
                yield return new BrokenRule(entity, "Value",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "value"));
        }
    }
}
