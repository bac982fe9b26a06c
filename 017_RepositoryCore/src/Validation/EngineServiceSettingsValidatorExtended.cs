/*
 * Adds engine-service settings checks on top of the base engine-service validation: at least one
 * listener port, no repeated port, and a low working-set percentage no higher than the high one.
 * Base rules come first, and when the entity has no settings nothing more is checked. The
 * duplicate search ends the whole method at the first repeat, so in that case the working-set rule
 * is not evaluated.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class EngineServiceSettingsValidatorExtended : EngineServiceValidator
    {
        public EngineServiceSettingsValidatorExtended(
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            IEntityValidator<EngineServiceSettings> validatorSettings,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration)
            : base(validatorCustomProperties, validatorSettings, customPropertiesValidator, repositoryServerNodeConfiguration)
        {
        }
        
        protected override IEnumerable<IBrokenRule> ValidatePersistence(EngineService entity, ValidatorPersistenceOperation operation)
        {
            var brokenRules = base.ValidatePersistence(entity, operation);

         
            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            if (entity.Settings == null)
                yield break;

            // An empty port list is reported but does not end the method; the loops below then run
            // zero times.
            if (!entity.Settings.ListenerPorts.Any())
            {
                yield return new BrokenRule(entity.Settings, "ListenerPorts", () => QRS.repository_core_validation_engineservicesettingsvalidator_min_one_listenerport);
            }

            // Compares every ordered pair of distinct indexes; for ports 4747, 4748, 4747 the pair
            // i=0, j=2 matches and a single rule is returned.
            for (var i = 0; i < entity.Settings.ListenerPorts.Length; i++)
            {
                for (var j = 0; j < entity.Settings.ListenerPorts.Length; j++)
                {
                    if (i == j)
                        continue;

                    if (entity.Settings.ListenerPorts[i] == entity.Settings.ListenerPorts[j])
                    {
                       
                        yield return new BrokenRule(entity.Settings, "ListenerPorts", () => QRS.repository_core_validation_engineservicesettingsvalidator_listenerports_must_be_unique);

                        yield break;
                    }
                }
            }

            // Example: low 70 and high 90 passes, and equal values pass; low 95 with high 90 is
            // reported on WorkingSetSizeLoPct.
            if (entity.Settings.WorkingSetSizeLoPct > entity.Settings.WorkingSetSizeHiPct)
            {
                yield return new BrokenRule(entity.Settings, "WorkingSetSizeLoPct", () => QRS.repository_core_validation_engineservicesettingsvalidator_workingsetlopct_cannot_be_higher_than_workingsethipct);
            }

        }
    }
}
