/*
 * Checks a single selection item, and its only rule is that Type must be set.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class SelectionItemValidator : PersistenceValidator<SelectionItem>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(SelectionItem entity, ValidatorPersistenceOperation operation)
        {
            // Null and empty strings are rejected, but a whitespace-only Type such as a single
            // space passes, because only IsNullOrEmpty is tested.
            if (string.IsNullOrEmpty(entity.Type))
                yield return new BrokenRule(entity, "Type", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "type"));
        }
    }
}
