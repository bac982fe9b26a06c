/*
 * Accepts every ProxyServiceSettingsLogVerbosity: its persistence iterator ends at once, so it
 * never reports a broken rule for any operation.
 */
using Repository.Domain.Model;
using Repository.Domain.Validation;
using System.Collections.Generic;
using Repository.Core.Validation.Common;

namespace Repository.Core.Validation
{
    internal class ProxyServiceSettingsLogVerbosityValidator : PersistenceValidator<ProxyServiceSettingsLogVerbosity>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ProxyServiceSettingsLogVerbosity entity, ValidatorPersistenceOperation operation)
        {
            yield break;
        }
    }
}
