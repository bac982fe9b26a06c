/*
 * Validates CompositeEventOperational entities before persistence by overriding the base
 * validator's hook with a check that produces an empty sequence of broken rules.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Garvovex.Sense.Common;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class CompositeEventOperationalValidator : PersistenceValidator<CompositeEventOperational>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(CompositeEventOperational entity, ValidatorPersistenceOperation operation)
        {
            // Ending the iterator at once means every entity passes, whatever operation is given.
            yield break;
        }
    }
}
