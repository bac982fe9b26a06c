/*
 * Checks the custom property values on a repository object against their definitions and lazily
 * yields a broken rule for each problem. All referenced definitions are loaded in one repository
 * query with security disabled. Each value is then checked in turn for a known definition, for a
 * definition that allows this object type, and for a value that converts to the definition's value
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Repository.Core.Security;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation.Common
{
    public class CustomPropertiesValidator : ICustomPropertiesValidator
    {
        private readonly IModelRepository<CustomPropertyDefinition> _propertyDefinitionRepository;
        private readonly IPrivileges _privileges;

        public CustomPropertiesValidator(IModelRepository<CustomPropertyDefinition> propertyDefinitionRepository, IPrivileges privileges)
        {
            _propertyDefinitionRepository = propertyDefinitionRepository;
            _privileges = privileges;
        }

        public IEnumerable<IBrokenRule> ValidateCustomProperties<T>(T item) where T : class, Domain.Model.Interfaces.ICustomPropertiesObject, Domain.Model.Interfaces.IRepositoryObject
        {
            // As an iterator, nothing here runs until the result is enumerated; a null item or a
            // null property list yields no rules.
            if (((Domain.Model.Interfaces.ICustomPropertiesObject)item)?.CustomProperties != null)
            {
                List<CustomPropertyDefinition> customPropertyDefinitions;
                // Only the definition lookup runs inside the DisableSecurity scope, which is
                // disposed as the block exits.
                using (_privileges.DisableSecurity())
                {
                    customPropertyDefinitions = _propertyDefinitionRepository.GetAllByMany(x => x.ID, ((Domain.Model.Interfaces.ICustomPropertiesObject)item).CustomProperties.Select(x => x.Definition.ID)).ToList();
                }
                string resourceFullName = ModelRegistry.LookupResourceFullName<T>();
                foreach (CustomPropertyValue value in ((Domain.Model.Interfaces.ICustomPropertiesObject)item).CustomProperties)
                {
                    CustomPropertyDefinition propertyDefinition = customPropertyDefinitions.FirstOrDefault(x => x.ID == value.Definition.ID);
                    if (propertyDefinition == null)
                    {
                        yield return new BrokenRule((Domain.Model.Interfaces.ISchemaPathObject)item, "CustomProperties", () => QRS.repository_core_validation_common_persistencevalidator_validatecustomproperties_definition_does_not_exist);
                        // This skips the remaining checks, which all need the definition.
                        continue;
                    }
                    // All returns true for an empty ObjectTypes list, so that case raises the
                    // rule. This rule does not skip the type check below, so one value can yield
                    // two rules: for example, a definition made only for another resource, paired
                    // with a value that cannot convert.
                    if (propertyDefinition.ObjectTypes.All((string objectType) => objectType != resourceFullName))
                    {
                        yield return new BrokenRule((Domain.Model.Interfaces.ISchemaPathObject)item, "CustomProperties", new LocalizedResource(() => QRS.repository_core_validation_common_persistencevalidator_validatecustomproperties_invalid_definition, new object[1] { resourceFullName }));
                    }
                    System.Type type = System.Type.GetType(CommonGeneratedData.TypeDefinitions[propertyDefinition.ValueType]);
                    if (!Converter.CanConvertValue(value.Value, type))
                    {
                        yield return new BrokenRule((Domain.Model.Interfaces.ISchemaPathObject)item, "CustomProperties", new LocalizedResource(() => QRS.repository_core_validation_common_persistencevalidator_validatecustomproperties_value_type_invalid, new object[1] { propertyDefinition.Name }));
                    }
                }
            }
        }
    }
}
