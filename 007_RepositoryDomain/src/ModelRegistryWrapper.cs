/*
 * Exposes the static ModelRegistry lookups through the IModelRegistry interface, so callers can
 * depend on an instance rather than the static class.
 */
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Domain
{
    public class ModelRegistryWrapper : IModelRegistry
    {
        public System.Type GetModelInterfaceType(string resourceType)
        {
            return ModelRegistry.GetModelInterfaceType(resourceType);
        }

        public string LookupResourceFullName(System.Type resourceType)
        {
            try
            {
                // Any exception from the registry lookup is swallowed, and the type's short Name
                // is returned instead.
                return ModelRegistry.LookupResourceFullName(resourceType, false);
            }
            catch(System.Exception)
            {
                return resourceType.Name;
            }
        }
    }
}
