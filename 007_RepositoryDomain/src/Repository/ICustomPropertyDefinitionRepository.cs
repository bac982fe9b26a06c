/*
 * Custom property definition repository that also checks whether an entity type has a named custom
 * property, given as a generic type argument or a runtime root model Type.
 */
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;

namespace Repository.Domain.Repository
{
    public interface ICustomPropertyDefinitionRepository : IModelRepository<CustomPropertyDefinition>
    {
        bool EntityHasCustomProperty<T>(string customPropertyName) where T : class, IRepositoryObject;

        bool EntityHasCustomProperty(System.Type rootModelType, string customPropertyName);
    }
}
