/*
 * Extends repository service validation: it first yields every rule from the base validator, then
 * checks that the app import folder from the settings can be turned into a full path, and adds one
 * rule when it cannot.
 */
#region

using System.Collections.Generic;
using System.IO;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

#endregion

namespace Repository.Core.Validation
{
    internal class RepositoryServiceValidatorExtended : RepositoryServiceValidator
    {
        public RepositoryServiceValidatorExtended(IEntityValidator<RepositoryServiceSettings> validatorSettings,
            IEntityValidator<CustomPropertyValue> validatorCustomPropertyValue, ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration) : base(validatorCustomPropertyValue, validatorSettings, customPropertiesValidator,repositoryServerNodeConfiguration)
        {
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(RepositoryService entity, ValidatorPersistenceOperation operation)
        {
            var validatePersistence = base.ValidatePersistence(entity, operation);
            if (validatePersistence != null)
            {
                foreach (var brokenRule in validatePersistence)
                {
                    yield return brokenRule;
                }
            }

            // The flag carries the result out of the try block, because C# does not allow yield
            // return inside a try that has a catch.
            var isAppImportInvalidPath = false;
            try
            {
                // The result is discarded; the call only serves as a check. Any exception marks
                // the folder invalid, including one from a null or malformed path, and a null
                // Settings as well.
                Path.GetFullPath(entity.Settings.AppImportFolder);
            }
            catch
            {
                isAppImportInvalidPath = true;
            }

            if (isAppImportInvalidPath)
            {
                // This rule uses the entity's own schema path, not that of the folder property.
                yield return new BrokenRule(entity, QRS.repository_core_repositoryservice_invalid_appimport_folder);
            }
        }
    }
}
