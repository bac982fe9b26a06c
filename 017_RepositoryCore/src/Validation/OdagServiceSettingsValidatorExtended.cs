/*
 * Adds to ODAG service settings validation one rule: dynamic views may not be enabled while the
 * service itself is disabled.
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
    internal class OdagServiceSettingsValidatorExtended : OdagServiceSettingsValidator
    {
        public OdagServiceSettingsValidatorExtended(IModelRepository<User> repositoryUser) 
            : base(repositoryUser)
        {
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(OdagServiceSettings entity, ValidatorPersistenceOperation operation)
        {
            // Base rules are re-yielded first, and a null result from the base adds nothing.
            var brokenRules = base.ValidatePersistence(entity, operation);

            if (brokenRules != null)
            {
                foreach (var rule in brokenRules)
                {
                    yield return rule;
                }
            }

        {
            // Only the combination of Enabled false with DynamicViewEnabled true is reported; the
            // other three combinations pass, and the rule names no property.
            if (!entity.Enabled && entity.DynamicViewEnabled)
                yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_validation_odagservicesettingsextended_no_dynamicview_when_not_enabled));
        }
        }
    }
}
