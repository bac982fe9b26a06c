/*
 * Accepts every SchedulerServiceSettingsLogVerbosity. ValidatePersistence ends immediately with
 * yield break, so it returns an empty sequence, and the constructor takes no dependencies.
 */
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Garvovex.Sense.Common;
using System.Collections.Generic;

namespace Repository.Core.Validation
{
    internal class SchedulerServiceSettingsLogVerbosityValidator : PersistenceValidator<SchedulerServiceSettingsLogVerbosity>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(SchedulerServiceSettingsLogVerbosity entity, ValidatorPersistenceOperation operation)
        {
            // An empty iterator rather than null, so callers can enumerate the result without a
            // null check.
            yield break;
        }

        public SchedulerServiceSettingsLogVerbosityValidator()
        {
        }
    }
}
