/*
 * Validates a CustomPropertyDefinition before persistence: Name must be 1 to 100 characters,
 * ValueType must be one of Text, Int, Float or Bool, Description is capped at 512 characters, and
 * on Add no other stored definition may share its key. Each failure is yielded as a broken rule
 * while the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Repository.Core.Validation.Common;

namespace Repository.Core.Validation
{
    internal class CustomPropertyDefinitionValidator : PersistenceValidator<CustomPropertyDefinition>
    {
        private readonly IModelRepository<CustomPropertyDefinition> _repositoryCustomPropertyDefinition;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(CustomPropertyDefinition entity, ValidatorPersistenceOperation operation)
        {
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length > 100)
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            if (String.IsNullOrEmpty(entity.Name))
            {
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));
            }
            // The match is exact and case-sensitive, and a null or empty ValueType fails here as
            // well as in the next check, so it yields two ValueType rules while a wrong non-empty
            // value such as "int" yields one.
            if (entity.ValueType != "Text" && entity.ValueType != "Int" && entity.ValueType != "Float" && entity.ValueType != "Bool")
            {
                yield return new BrokenRule(entity, "ValueType", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "valueType"));
            }
            if (String.IsNullOrEmpty(entity.ValueType))
            {
                yield return new BrokenRule(entity, "ValueType", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "valueType"));
            }
            // Description is optional; null or empty passes, and 513 or more characters is
            // reported.
            if (!String.IsNullOrEmpty(entity.Description) && entity.Description.Length > 512)
            {
                yield return new BrokenRule(entity, "Description", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "description"));
            }
            // The duplicate-key query runs only on Add; a match with the entity's own ID is
            // ignored, so only another definition with the same key is reported.
            if (operation == ValidatorPersistenceOperation.Add && _repositoryCustomPropertyDefinition.GetAll(entity.GetKeyExpression()).Any(x => x.ID != entity.ID))
            {
                yield return new BrokenRule(entity, () => QRS.repository_core_validation_templates_validator_index_violation);
            }
        }

        public CustomPropertyDefinitionValidator(IModelRepository<CustomPropertyDefinition> repositoryCustomPropertyDefinition)
        {
            this._repositoryCustomPropertyDefinition = repositoryCustomPropertyDefinition;
        }
    }
}
