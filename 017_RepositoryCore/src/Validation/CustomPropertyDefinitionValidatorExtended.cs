using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Garvovex.Sense.Common;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Adds name, choice value and object type checks on top of the base custom property definition
    /// validation.
    /// </summary>
    internal class CustomPropertyDefinitionValidatorExtended : CustomPropertyDefinitionValidator
    {
        public CustomPropertyDefinitionValidatorExtended(IModelRepository<CustomPropertyDefinition> repositoryCustomPropertyDefinition) : base(repositoryCustomPropertyDefinition)
        {
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(CustomPropertyDefinition entity, ValidatorPersistenceOperation operation)
        {
            var base_brokenRule = base.ValidatePersistence(entity, operation);

            if (base_brokenRule != null)
            {
                foreach (var brokenRule in base_brokenRule)
                {
                    yield return brokenRule;
                }
            }

            // Empty or null names are left to the base validator; a non-empty name must consist
            // only of word characters.
            if (!string.IsNullOrEmpty(entity.Name) && !HasValidName(entity.Name))
            {
                yield return new BrokenRule(entity, "Name",
                    () => QRS.repository_core_validation_custompropertydefinitionvalidator_name_invalid);
            }

            if (entity.ValueType != null && entity.ChoiceValues != null)
            {
                // Maps the value type through the generated type table to a CLR type; an unknown
                // value type key is left to the base validator.
                var isKnownType = CommonGeneratedData.TypeDefinitions.TryGetValue(entity.ValueType, out var typeName);
                var valueType = isKnownType ? Type.GetType(typeName) : null;

                // One broken rule is yielded for all choice values together, not one per failing
                // value.
                if (isKnownType && entity.ChoiceValues.Any(choiceValue => !Converter.CanConvertValue(choiceValue, valueType)))
                {
                    yield return new BrokenRule(entity, "ChoiceValues",
                        () => QRS.repository_core_validation_custompropertydefinitionvalidator_choice_value_type_invalid);
                };

                var checkChoiceValues = entity.ChoiceValues.ToList();

                // Duplicates are found by default string equality, so "A" and "a" are treated as
                // distinct.
                if (checkChoiceValues.Distinct().Count() != checkChoiceValues.Count)
                {
                    yield return new BrokenRule(entity, "ChoiceValues",
                        () => QRS.repository_core_validation_custompropertydefinitionvalidator_choice_value_exists);
                }
            }

            // Ensure that ObjectTypes actually have a CustomPropertyValue property.
            // This is required, because some ObjectTypes do not allow CustomProperties to be created on them.
            // An example that exhibits this behavior is the UserSyncTask
            // (This limitation sprung from the fact that the Multilink do not have a Usage property in the repository (only contextually in websocket API).
            // We should at some point incorporate a Usage property also in the repository, to enable the CustomProperty to be created also on the UserSyncTask for example.)
            if (entity.ObjectTypes != null)
            {
                // Every object type is checked and may add its own broken rule, so one bad type
                // does not hide the others.
                foreach(var objectType in entity.ObjectTypes)
                {
                    // Names that map to no entity model interface are rejected before their
                    // interfaces are checked.
                    if (!ModelRegistry.TryGetModelInterfaceType(objectType, ModelKind.EntityModel, out var modelType))
                    {
                        yield return new BrokenRule(entity, "ObjectTypes",
                        () => QRS.repository_core_validation_custompropertydefinitionvalidator_object_type_invalid);
                    }
                    else if (!modelType.GetInterfaces().Contains(typeof(ICustomPropertiesObject)))
                    {
                        yield return new BrokenRule(entity, "ObjectTypes",
                        () => QRS.repository_core_validation_custompropertydefinitionvalidator_object_type_reference_invalid);
                    }
                }
            }
        }

        /// <summary>
        /// The pattern anchors both ends and allows zero characters, but callers skip empty names
        /// before calling it.
        /// </summary>
        private static bool HasValidName(string name)
        {
            return Regex.Match(name, @"^[\w]*$").Success;
        }
    }
}
