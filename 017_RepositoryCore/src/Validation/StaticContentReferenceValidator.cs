/*
 * Requires a StaticContentReference to have a non-empty LogicalPath before persistence and yields
 * one broken rule if it is null or empty. No other field is checked.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class StaticContentReferenceValidator : PersistenceValidator<StaticContentReference>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(StaticContentReference entity,
            ValidatorPersistenceOperation operation)
        {
            if (string.IsNullOrEmpty(entity.LogicalPath))
                yield return new BrokenRule(entity, "LogicalPath",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_templates_validator_invalid_value
                        , "logicalPath"));
        }
    }
}
