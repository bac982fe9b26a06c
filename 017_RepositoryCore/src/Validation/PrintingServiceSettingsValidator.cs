/*
 * Validates PrintingServiceSettings before persistence. It yields a BrokenRule for each failed
 * check on the working-set percentage and on the log verbosity reference, then adds whatever the
 * injected log-verbosity validator reports for the nested object. The rules come from a lazy
 * iterator, so the checks run only as the caller enumerates them.
 */
using Repository.Domain.Model;
using Repository.Domain.Validation;
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Localization;
using Garvovex.Sense.Common;

namespace Repository.Core.Validation
{
    internal class PrintingServiceSettingsValidator : PersistenceValidator<PrintingServiceSettings>
    {
        private readonly IEntityValidator<PrintingServiceSettingsLogVerbosity> _validatorLogVerbosity;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(PrintingServiceSettings entity, ValidatorPersistenceOperation operation)
        {
            // The accepted range is 5 to 100 inclusive. Each bound is a separate check, so 3
            // yields one rule and 101 yields one rule.
            if (entity.WorkingSetSizeHiPct < 5)
                yield return new BrokenRule(entity, "WorkingSetSizeHiPct", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "workingSetSizeHiPct"));

            if (entity.WorkingSetSizeHiPct > 100)
                yield return new BrokenRule(entity, "WorkingSetSizeHiPct", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "workingSetSizeHiPct"));

            if (entity.LogVerbosity == null)
                yield return new BrokenRule(entity, "LogVerbosity", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "logVerbosity"));

            // Nested validation runs only when LogVerbosity is set. A null value yields just the
            // rule above, and the child validator never receives null.
            if (entity.LogVerbosity != null)
            {
                IEnumerable<IBrokenRule> validationErrors;
                _validatorLogVerbosity.ValidatePersistence(entity.LogVerbosity, operation, out validationErrors);
                foreach (var validationError in validationErrors)
                {
                    yield return validationError;
                }
            }
        }

        public PrintingServiceSettingsValidator(IEntityValidator<PrintingServiceSettingsLogVerbosity> validatorLogVerbosity)
        {
            _validatorLogVerbosity = validatorLogVerbosity;
        }
    }
}
