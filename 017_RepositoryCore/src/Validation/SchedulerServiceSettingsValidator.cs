/*
 * Validates SchedulerServiceSettings before persistence. It range-checks MaxConcurrentEngines and
 * EngineTimeout, requires a LogVerbosity, and passes a present LogVerbosity to the injected
 * validator. That validator's rules are re-yielded after the settings' own rules. All work happens
 * lazily while the caller enumerates the result.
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
    internal class SchedulerServiceSettingsValidator : PersistenceValidator<SchedulerServiceSettings>
    {
        private readonly IEntityValidator<SchedulerServiceSettingsLogVerbosity> _validatorLogVerbosity;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(SchedulerServiceSettings entity, ValidatorPersistenceOperation operation)
        {
            // The allowed range is 1 to 256 inclusive. For example, 0 and 257 each yield one
            // "MaxConcurrentEngines" rule, while 256 passes.
            if (entity.MaxConcurrentEngines < 1)
            {
                yield return new BrokenRule(entity, "MaxConcurrentEngines", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxConcurrentEngines"));
            }

            if (entity.MaxConcurrentEngines > 256)
            {
                yield return new BrokenRule(entity, "MaxConcurrentEngines", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "maxConcurrentEngines"));
            }

            // The allowed range is 10 to 10080 inclusive. A value of 9 fails this lower bound and
            // 10081 fails the upper one.
            if (entity.EngineTimeout < 10)
            {
                yield return new BrokenRule(entity, "EngineTimeout", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "engineTimeout"));
            }

            if (entity.EngineTimeout > 10080)
            {
                yield return new BrokenRule(entity, "EngineTimeout", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "engineTimeout"));
            }

            // A missing LogVerbosity is reported here, and the nested validation below is skipped
            // for it, so a null never reaches _validatorLogVerbosity.
            if (entity.LogVerbosity == null)
            {
                yield return new BrokenRule(entity, "LogVerbosity", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "logVerbosity"));
            }

            if (entity.LogVerbosity != null)
            {
                IEnumerable<IBrokenRule> brokenRulesMementoRawValue;
                // The nested validator hands back its rules through the out parameter. They are
                // yielded unchanged, keeping the nested entity as their subject.
                _validatorLogVerbosity.ValidatePersistence(entity.LogVerbosity, operation, out brokenRulesMementoRawValue);
                foreach (var brokenRuleMementoRawValue in brokenRulesMementoRawValue)
                {
                    yield return brokenRuleMementoRawValue;
                }
            }

        }

        public SchedulerServiceSettingsValidator(IEntityValidator<SchedulerServiceSettingsLogVerbosity> validatorLogVerbosity)
        {
            _validatorLogVerbosity = validatorLogVerbosity;
        }
    }
}
