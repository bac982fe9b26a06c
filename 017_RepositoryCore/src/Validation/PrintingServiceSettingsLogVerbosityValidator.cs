/*
 * Accepts every PrintingServiceSettingsLogVerbosity as it is: the persistence check is an iterator
 * that ends at once, so callers always get an empty sequence of broken rules.
 */
using Repository.Domain.Model;
using Repository.Domain.Validation;
using System.Collections.Generic;
using Repository.Core.Validation.Common;

namespace Repository.Core.Validation
{
    internal class PrintingServiceSettingsLogVerbosityValidator : PersistenceValidator<PrintingServiceSettingsLogVerbosity>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(PrintingServiceSettingsLogVerbosity entity, ValidatorPersistenceOperation operation)
        {
            yield break;
        }
    }
}
