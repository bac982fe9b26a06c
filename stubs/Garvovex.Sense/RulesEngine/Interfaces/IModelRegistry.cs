// Stand-in for the maker's Garvovex.RulesEngine.Interfaces.IModelRegistry: how the rules engine
// looks up the model's resource types and names.
using System;

namespace Garvovex.RulesEngine.Interfaces
{
    public interface IModelRegistry
    {
        Type GetModelInterfaceType(string resourceType);
        string LookupResourceFullName(Type resourceType);
    }
}
