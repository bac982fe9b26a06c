/*
 * Validates CompositeEventRuleOperational entities before persistence by overriding the base
 * validator's hook with a check that produces an empty sequence of broken rules.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class CompositeEventRuleOperationalValidator : PersistenceValidator<CompositeEventRuleOperational>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(CompositeEventRuleOperational entity, ValidatorPersistenceOperation operation)
        {
            // Ending the iterator at once means every entity passes, whatever operation is given.
            yield break;
        }
    }
}
