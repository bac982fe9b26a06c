/*
 * Checks a custom property value before it is persisted. It yields one broken rule for each failed
 * check on the Value text and on the Definition reference, and uses the injected definition
 * repository to confirm that the definition exists. The checks form an iterator, so nothing runs,
 * including the repository lookup, until the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class CustomPropertyValueValidator 
        : PersistenceValidator<CustomPropertyValue>
    {
        /// <summary>
        /// Used only to confirm that a referenced definition ID is present in storage.
        /// </summary>
        private readonly IModelRepository<CustomPropertyDefinition> _repositoryCustomPropertyDefinition;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(CustomPropertyValue entity, ValidatorPersistenceOperation operation)
        {
            // Value is required and capped at 1024 characters. The two checks cannot both fire, so
            // a null or empty value gives one rule and a 1025-character value gives one.
            if (!String.IsNullOrEmpty(entity.Value) && entity.Value.Length > 1024)
                yield return new BrokenRule(entity, "Value", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "value"));            
            if (String.IsNullOrEmpty(entity.Value))
                yield return new BrokenRule(entity, "Value", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "value"));            

            // A missing definition and a definition whose ID is Guid.Empty both count as unset.
            // The lookup below runs only when neither holds, so at most one Definition rule is
            // produced.
            if (entity.Definition == null || entity.Definition.ID == default(Guid))
                yield return new BrokenRule(entity, "Definition", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "definition"));            

            if (entity.Definition != null && entity.Definition.ID != default(Guid) && !_repositoryCustomPropertyDefinition.ExistsByID(entity.Definition.ID))
                yield return new BrokenRule(entity, "Definition", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "definition with NonExisting GuID: " + entity.Definition.ID.ToString()));            

        }

        public CustomPropertyValueValidator(
            IModelRepository<CustomPropertyDefinition> repositoryCustomPropertyDefinition)
        {
            _repositoryCustomPropertyDefinition = repositoryCustomPropertyDefinition;
        }
    }
}
