/*
 * Adds to shared-persistence validation a check that the app folder is a path the runtime can
 * resolve to a full path.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class ServiceClusterSharedPersistencePropertiesValidatorExtended  : ServiceClusterSettingsSharedPersistencePropertiesValidator
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ServiceClusterSettingsSharedPersistenceProperties entity,
            ValidatorPersistenceOperation operation)
        {
            var brokenRules = base.ValidatePersistence(entity, operation);

            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // A flag set in the catch carries the outcome out of the try, since a yield return
            // cannot sit inside a try that has a catch clause.
            bool pathInvalid = false;
            try
            {
                // Only whether GetFullPath throws matters, and the result is discarded; a null or
                // empty folder throws, so it is reported as invalid.
                var fullPath = System.IO.Path.GetFullPath(entity.AppFolder);
            }
            catch
            {
                pathInvalid = true;
            }

            if (pathInvalid)
            {
                // The message gets the property name AppFolder as its argument.
                yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_repository_invalid_folder_path, "AppFolder"));
            }
        }

    } 
}
