/*
 * Checks an OdagService by requiring its Settings and then running the injected settings validator
 * over them, passing that validator's rules through unchanged. The two tests are complementary, so
 * the result is either the missing-settings rule or the settings rules, never both.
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
    internal class OdagServiceValidator : PersistenceValidator<OdagService>
    {
        private readonly IEntityValidator<OdagServiceSettings> _validatorSettings;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(OdagService entity, ValidatorPersistenceOperation operation)
        {
           
            if (entity.Settings == null) 
                yield return new BrokenRule(entity, "Settings", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "settings"));
            
            if (entity.Settings != null)
            {
                IEnumerable<IBrokenRule> settingsRules;
                // The same persistence operation is forwarded, so the settings are judged in the
                // same context. The settings validator runs only when enumeration reaches this
                // point.
                _validatorSettings.ValidatePersistence(entity.Settings, operation, out settingsRules);
                foreach (var item in settingsRules)
                    yield return item;
            }
        }

        public OdagServiceValidator(IEntityValidator<OdagServiceSettings> validatorSettings)
        {
            _validatorSettings = validatorSettings;
        }
    }
}
